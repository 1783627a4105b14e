/*
 * Fills in missing customer email addresses for a set of invoices by comparing each invoice's
 * customer with the matching customer from the company info service's list. ReconcileEmailsAsync
 * runs the comparison inside a workflow run and copies a valid address into whichever side lacks
 * one. It saves only the addresses newly copied onto listed customers, then collects the customers
 * that have no valid address on either side. If any remain, it shows an entry view; on commit,
 * UpdateEmails saves the typed addresses and writes them into both in-memory sets. The two local
 * arrays are assigned inside the lambdas and read after each awaited RunAsync.
 */
namespace Melvivex.Shadow.Client.Invoices.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using AutoMapper;


    using log4net;

    using Melvivex.Shadow.Client.Common.ViewModels;
    using Melvivex.Shadow.Client.Integration.ViewModels;
    using Melvivex.Shadow.Client.Integration.Workflow;
    using Melvivex.Shadow.Client.Invoices.Domain;
    using Melvivex.Shadow.Client.Invoices.Properties;
    using Melvivex.Shadow.Core.Extensions;
    using Melvivex.Shadow.Domain.Sync;
    using Melvivex.Shadow.Domain.Sync.Services;
    using Melvivex.Shadow.Domain.Vp.DataModel;
    using Melvivex.Shadow.Domain.Vp.Services;
    using RalveVio.Core;
    using RalveVio.Core.CodeContracts;
    using RalveVio.Core.Log;

    public class CustomerEmailController
    {
        private readonly ICustomerEmailUpdateService _customerEmailUpdateService;

        private readonly IWorkflowRenderer _renderer;

        private readonly IWorkflowManager _workflowManager;
        
        private readonly ILogManager _logManager;

        private readonly ICompanyInfoService _companyInfoService;

        private readonly ILog _log;
        
        public CustomerEmailController(ICustomerEmailUpdateService customerEmailUpdateService, ICompanyInfoService companyInfoService, IWorkflowRenderer renderer, IWorkflowManager workflowManager, ILogManager logManager)
        {
            companyInfoService.RequireNotNull("companyInfoService");
            logManager.RequireNotNull("logManager");
            _customerEmailUpdateService = customerEmailUpdateService;
            _renderer = renderer;
            _workflowManager = workflowManager;
            _logManager = logManager;

            // The logger is keyed on the runtime type, so a subclass logs under its own name.
            _log = _logManager.GetLogger(GetType());
            
            this._companyInfoService = companyInfoService;
        }

        public async Task<WorkflowStatus> ReconcileEmailsAsync(Invoice[] invoices)
        {
            this._renderer.PublishLoadingView(CommunicatingSystem.Desktop, "Checking customer emails");
            
            // Both arrays start empty so they are definitely assigned; the lambda below replaces
            // them, and the check after RunAsync reads the replaced values.
            Customer[] customersLackingEmails = new Customer[] { };

            MelvivexCustomer[] melvivexCustomers = new MelvivexCustomer[] {};

            await this._workflowManager.RunAsync(
                () =>
                    {
                        melvivexCustomers = this._companyInfoService.ListCustomers().ToArray();
                        this._workflowManager.Timestamp(
                            "CustomerEmailControllerReconcileEmailsAsyncListCustomers",
                            WorkTypeEnum.DataPoll, 
                            "Returned {0} customers",
                            melvivexCustomers.Length);
                        
                        var entityEmails = new Dictionary<Guid, string>();
                        // Each distinct invoice customer object is compared once, even when
                        // several invoices share it.
                        foreach (var quickbooksCustomer in invoices.Select(i => i.Customer).Distinct())
                        {
                            // Customers without an Id never match; SingleOrDefault throws if two
                            // listed customers share the same Id.
                            var melvivexCustomer = melvivexCustomers.SingleOrDefault(v => v.Id.HasValue && quickbooksCustomer.Id.HasValue && v.Id.Value == quickbooksCustomer.Id.Value);
                            if (melvivexCustomer != null)
                            {
                                // For example, if the invoice customer has a valid address and the
                                // listed customer does not, that address is copied to the listed
                                // customer and queued for saving.
                                if (quickbooksCustomer.Contact.Email.IsValidEmail())
                                {
                                    if (!melvivexCustomer.Contact.Email.IsValidEmail())
                                    {
                                        melvivexCustomer.Contact.Email = quickbooksCustomer.Contact.Email;

                                        // The indexer overwrites, so a repeated Id keeps only the
                                        // last address instead of throwing.
                                        entityEmails[melvivexCustomer.Id.Value] = melvivexCustomer.Contact.Email;
                                    }
                                }
                                else
                                {
                                    // This copy runs the other way, onto the invoice customer, and
                                    // is only in memory; it is not added to entityEmails.
                                    if (melvivexCustomer.Contact.Email.IsValidEmail())
                                    {
                                        quickbooksCustomer.Contact.Email = melvivexCustomer.Contact.Email;
                                    }
                                }
                            }
                        }
                        
                        this._workflowManager.Timestamp(
                            "CustomerEmailControllerReconcileEmailsAsyncCompareEmails",
                            WorkTypeEnum.Persist, string.Empty);
                        // This call is made even when no address was copied and the dictionary is
                        // empty.
                        _customerEmailUpdateService.UpdateEmails(entityEmails);
                        this._workflowManager.Timestamp(
                            "CustomerEmailControllerReconcileEmailsAsyncUpdateEmails",
                            WorkTypeEnum.DataPoll,
                            "Updated {0} emails",
                            entityEmails.Count);

                        // This runs after the copies above, so it returns only customers with no
                        // valid address on either side.
                        customersLackingEmails = CustomersLackingEmails(invoices, melvivexCustomers);
                    });

            if (customersLackingEmails.Any())
            {
                this._log.Info("RequiresEmailEntry");
                var emailEntryViewModel = 
                    await this._renderer.PublishViewAsync(new CustomerEmailEntryViewModel(
                        customersLackingEmails,
                        Resources.EmailEntryPageCopy,
                        this._workflowManager,
                        new EmailEntryValidator(),
                        this._logManager));

                // Only a committed entry view saves addresses; any other status is returned at
                // once without saving.
                if (emailEntryViewModel.Status == WorkflowStatus.Committed)
                {
                    this._log.Info("UpdateEmails");
                    await this._workflowManager.RunAsync(
                        () =>
                            {
                                // Entries are keyed by trading partner Id, and ToDictionary throws
                                // if two entries share an Id.
                                this.UpdateEmails(
                                    emailEntryViewModel.Result.EmailEntryViewModels.ToDictionary(
                                        k => k.TradingPartner.Id.GetValueOrDefault(),
                                        v => v.Email),
                                    melvivexCustomers,
                                    invoices);
                            });
                    // The logged count is the number of customers that lacked addresses, not the
                    // number of entries saved.
                    this._workflowManager.Timestamp(
                        "CustomerEmailControllerReconcileEmailsAsyncUpdateEmails",
                        WorkTypeEnum.DataPoll,
                        "Added {0} emails",
                        customersLackingEmails.Length);
                }
                else
                {
                    return emailEntryViewModel.Status;
                }
            }

            return WorkflowStatus.Committed;
        }

        /// <summary>
        /// Saves the entered addresses first, then writes each one into the matching listed
        /// customer and into every invoice customer with that Id, so later steps see the new
        /// values.
        /// </summary>
        private void UpdateEmails(Dictionary<Guid, string> entityEmails, IEnumerable<MelvivexCustomer> melvivexCustomers, Invoice[] invoices)
        {
            entityEmails.RequireNotNull("entityEmails");
            
            _renderer.PublishLoadingView(CommunicatingSystem.Melvivex, "Updating customer emails");
            _customerEmailUpdateService.UpdateEmails(entityEmails);
            this._workflowManager.Timestamp(
                "CustomerEmailControllerUpdateEmailsUpdateEmails",
                WorkTypeEnum.DataPoll,
                "Updated {0} emails",
                entityEmails.Count);

            foreach (var entityEmail in entityEmails)
            {
                // Single throws unless exactly one listed customer has this Id, so every key must
                // come from a customer in melvivexCustomers.
                melvivexCustomers.Single(c => c.Id.HasValue && c.Id.Value == entityEmail.Key).Contact.Email =
                    entityEmail.Value;

                // Several invoices can carry customers with the same Id, so each one gets the
                // address.
                foreach (var customer in invoices.Select(i => i.Customer).Where(c => c.Id.HasValue && c.Id.Value == entityEmail.Key))
                {
                    customer.Contact.Email = entityEmail.Value;
                }
            }
        }

        /// <summary>
        /// Takes invoice customers without a valid address, one per Id, and keeps only those whose
        /// listed counterpart also lacks one, returning the invoice-side object. An invoice
        /// customer with no listed counterpart drops out of the join and is never asked for.
        /// </summary>
        private static Customer[] CustomersLackingEmails(IEnumerable<Invoice> invoices, IEnumerable<MelvivexCustomer> melvivexCustomers)
        {
            return
                invoices
                .Select(qbc => qbc.Customer)
                .Where(qbc => !qbc.Contact.Email.IsValidEmail())
                .Distinct(qbc => qbc.Id)
                .Join(
                    melvivexCustomers.Where(vpc => !vpc.Contact.Email.IsValidEmail()),
                    qbc => qbc.Id,
                    vpc => vpc.Id,
                    (qbc, vpc) => qbc)
                .ToArray();
        }
    }
}
