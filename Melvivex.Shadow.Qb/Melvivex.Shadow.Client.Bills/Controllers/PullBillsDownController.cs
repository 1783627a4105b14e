/*
 * Imports a batch of bills into the local accounting side and returns one ReceiveBillResult per
 * input bill, in input order. ReceiveBills fetches payment terms once. Invalid bills become Error
 * results built from their own alert text. Valid bills go to PullBillDown, which saves the user's
 * line distributions, resolves the vendor and a matching term, and hands everything to the bills
 * persister. Errors from the terms fetch, the distribution save and persisting are logged and
 * turned into result fields, so one bad bill does not stop the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Client.Common.Extensions;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Telemetry;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Sync.Strategies;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Bills.Controllers
{
    /// <summary>
    /// Its only fields are injected collaborators and a logger; the result list is created per
    /// call, so repeated ReceiveBills calls share no per-batch state.
    /// </summary>
    public class PullBillsDownController : IPullBillsDownController
    {
        private readonly IPaymentTermsProvider _paymentTermsProvider;
        private readonly ITermsMatchingStrategy _termsSelector;
        private readonly IQuickBooksBillsPersister _quickBooksBillsPersister;
        private readonly ISavedSelectionService _savedSelectionService;
        private readonly IUserSettings _userSettings;
        private readonly log4net.ILog _log;

        public PullBillsDownController(
            IPaymentTermsProvider paymentTermsProvider,
            ITermsMatchingStrategy termsSelector,
            IQuickBooksBillsPersister quickBooksBillsPersister,
            ILogManager logManager,
            ISavedSelectionService savedSelectionService,
            IUserSettings userSettings)
        {
            logManager.RequireNotNull(nameof(logManager));
            _paymentTermsProvider = paymentTermsProvider;
            _termsSelector = termsSelector;
            _quickBooksBillsPersister = quickBooksBillsPersister;
            _savedSelectionService = savedSelectionService;
            _userSettings = userSettings;
            // The logger is keyed by the runtime type, so a subclass logs under its own name.
            _log = logManager.GetLogger(GetType());
        }

        public WorkflowResult<IEnumerable<ReceiveBillResult>> ReceiveBills(Vendor[] vendors, IEnumerable<Bill> bills)
        {
            vendors.RequireNotNull(nameof(vendors));
            bills.RequireNotNull(nameof(bills));

            // Starts empty so a failed fetch still leaves a usable sequence; every bill then gets
            // a null payment term from FirstOrDefault in PullBillDown.
            var paymentTermsEnumerable = Enumerable.Empty<PaymentTerm>();

            try
            {
                paymentTermsEnumerable = _paymentTermsProvider.GetTerms();
            }
            catch (Exception ex)
            {
                // Only the message is logged, and the import carries on without terms.
                _log.ErrorFormat("Failed to get terms for bills down. Ex: {0}", ex.Message);
            }
            var results = new List<ReceiveBillResult>();
            foreach (var bill in bills)
            {                
                // Invalid bills are not persisted; their result reuses the bill's AlertMessage as
                // the info text.
                if(!bill.IsValid)
                {
                    results.Add(new ReceiveBillResult
                    {
                        ReceiveStatus = ReceiveStatus.Error,
                        VendorName = bill.Vendor?.Name,
                        InvoiceNumber = bill.InvoiceNumber,
                        AmountValue = bill.ExpenseLines?.Sum(x => x.Amount) ?? 0.00m,
                        CreatedDate = bill.DocumentDate,
                        DueDate = bill.TotalAmount > 0 ? bill.DueDate.ToString("d") : "-",
                        InfoMessage = bill.AlertMessage,
                        ExpenseLines = bill.ExpenseLines,
                        MelvivexId = bill.Id,
                        ClientReferenceId = bill.ClientReferenceId
                    });
                    continue;
                }
                PullBillDown(vendors, bill, paymentTermsEnumerable, results);
            }

            // The workflow status is Success even if every bill failed; callers must read each
            // result's ReceiveStatus.
            return new WorkflowResult<IEnumerable<ReceiveBillResult>>(WorkflowStatus.Success, results);
        }

        private void PullBillDown(Vendor[] vendors, Bill bill, IEnumerable<PaymentTerm> terms, List<ReceiveBillResult> results)
        {
            bill.RequireNotNull(nameof(bill));
            vendors.RequireNotNull(nameof(vendors));
            terms.RequireNotNull(nameof(terms));
            results.RequireNotNull(nameof(results));
            var receiveStatus = ReceiveStatus.Success;
            var infoMessage = string.Empty;
            var vendorName = string.Empty;

            var selectedDistributions = new List<SavedDistribution>();
            // Only lines with a package item or GL account produce a distribution; lines with
            // neither are skipped.
            foreach (var expenseLine in bill.ExpenseLines.Where(x => x.PackageItem != null || x.GlAccount != null))
            {
                selectedDistributions.Add(new SavedDistribution(
                    expenseLine.LineType == LineTypeEnum.Category ? expenseLine.GlAccount?.ListId : expenseLine.PackageItem?.ClientReferenceId,
                    expenseLine.LineType,
                    expenseLine.ItemNumber,
                    expenseLine.RememberDistribution,
                    bill.Vendor?.Id ?? Guid.Empty
                ));
            }
            // A failed save is logged and does not stop the bill from being persisted below.
            try
            {
                _savedSelectionService.SaveSelectedDistributions(selectedDistributions.ToArray());
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Failed to save selected distributions for bill {0}. Ex: {1}", bill.InvoiceNumber, ex.Message);
            }

            try
            {
                // Single throws when no vendor or more than one vendor matches; the catch below
                // then marks the bill Error and vendorName stays empty.
                var vendor = vendors.Single(v => v.Id == bill.Vendor?.Id);
                vendorName = vendor.DisplayName;
                // Picks the first term whose name the matching strategy accepts for the bill's
                // terms text; null when none match or the terms list is empty.
                var paymentTerm = terms.FirstOrDefault(t => _termsSelector.IsMatch(t.Name, bill.Terms));

                _quickBooksBillsPersister.AddBill(bill, vendor, paymentTerm, _userSettings.MaxVendorGlInvoicedDays);
            }
            catch (Exception e)
            {
                _log.Error($"Failed to pull down bill {bill.InvoiceNumber} with vendor {bill.Vendor?.DisplayName}: {e}");
                e.LogException(bill, Client.Integration.Bus.TelemetrySyncDirection.Down);
                receiveStatus = ReceiveStatus.Error;
                // The message shown to the user comes from the exception, while the full exception
                // text goes only to the log and telemetry.
                infoMessage = e.GetUserFriendlyErrorMessage();
            }

            results.Add(new ReceiveBillResult
            {
                ReceiveStatus = receiveStatus,
                VendorName = vendorName,
                InvoiceNumber = bill.InvoiceNumber,
                AmountValue = bill.ExpenseLines.Sum(x => x.Amount),
                CreatedDate = bill.DocumentDate,
                DueDate = bill.TotalAmount > 0 ? bill.DueDate.ToString("d") : "-",
                InfoMessage = infoMessage,
                ExpenseLines = bill.ExpenseLines,
                MelvivexId = bill.Id,
                ClientReferenceId = bill.ClientReferenceId
            });
        }
    }
}
