/*
 * Finds accounting-package payments for paired vendors that have no matching sent Melvivex
 * payment. It gets the paired vendors first, and it stops with their status and an empty array if
 * that fails or finds none. It then loads package payment histories for those vendors and fetches
 * Melvivex sent payments reaching back to the oldest package payment. The package payments are
 * filtered against that set, with loading messages published between the steps.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Bills.Controllers;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.Providers
{
    public class UnsentPaymentHistoryProvider : IUnsentPaymentHistoryProvider
    {
        private readonly IPackageEligiblePaymentHistoryProvider _packageEligiblePaymentHistoryProvider;
        private readonly IMelvivexPaymentProvider _melvivexPaymentProvider;
        private readonly IBillsDownPairedVendorsController _billsDownPairedVendorsController;
        private readonly IWorkflowRenderer _renderer;
        /// <summary>
        /// Obtained from the log manager under the runtime type of this instance.
        /// </summary>
        private readonly log4net.ILog _log;


        public UnsentPaymentHistoryProvider(ILogManager logManager,
           IPackageEligiblePaymentHistoryProvider packageEligiblePaymentHistoryProvider,
           IMelvivexPaymentProvider melvivexPaymentProvider,
           IBillsDownPairedVendorsController billsDownPairedVendorsController,
           IWorkflowRenderer renderer)
        {
            logManager.RequireNotNull("logManager");
            packageEligiblePaymentHistoryProvider.RequireNotNull("packageEligiblePaymentHistoryProvider");
            melvivexPaymentProvider.RequireNotNull("melvivexPaymentProvider");
            billsDownPairedVendorsController.RequireNotNull("billsDownPairedVendorsController");
            _packageEligiblePaymentHistoryProvider = packageEligiblePaymentHistoryProvider;
            _melvivexPaymentProvider = melvivexPaymentProvider;
            _billsDownPairedVendorsController = billsDownPairedVendorsController;
            _renderer = renderer;
            _log = logManager.GetLogger(GetType());
        }

        public async Task<WorkflowResult<Payment[]>> GetUnsentPaymentHistoriesAsync()
        {
            _log.Info(Properties.Resources.StartGettingUnsentPaymentHistoryLogMessage);
            var linkedVendors = await _billsDownPairedVendorsController.GetPairedVendorsAsync();
            // A failed pairing passes its own status through with an empty array. A successful
            // pairing with no vendors returns Success and an empty array.
            if (linkedVendors.Status != WorkflowStatus.Success || !linkedVendors.Result.Any())
            {
                return new WorkflowResult<Payment[]>(linkedVendors.Status, new Payment[0]);
            }

            _renderer.PublishLoadingView(CommunicatingSystem.QuickBooks, Properties.Resources.GettingAvailablePaymentsFromAccountingPackage);
            // Task.Run moves the synchronous provider call onto the thread pool, so awaiting it
            // does not block the calling thread.
            var availablePackagePayments = await Task.Run(() => _packageEligiblePaymentHistoryProvider.GetEligiblePackagePaymentHistories(linkedVendors.Result));
            if (!availablePackagePayments.Any())
            {
                return new WorkflowResult<Payment[]>(WorkflowStatus.Success, new Payment[0]);
            }

            _renderer.PublishLoadingView(CommunicatingSystem.Melvivex, Properties.Resources.FindingAlreadySyncedPayments);
            // Whole days from today back to the oldest package DocumentDate. For example, an
            // oldest payment dated seven days ago gives 7. Min cannot throw here because the empty
            // case returned above.
            var oldestPackagePaymentAgeDays = (DateTime.Now.Date - availablePackagePayments.Min(x => x.DocumentDate.Date)).Days;
            var melvivexPayments = await Task.Run(() => _melvivexPaymentProvider.GetSentPaymentsAfter(oldestPackagePaymentAgeDays, linkedVendors.Result, new BankAccount[0]));
            return new WorkflowResult<Payment[]>(WorkflowStatus.Success, IsolateUnsentPackagePayments(availablePackagePayments, melvivexPayments.ToArray()));
        }

        /// <summary>
        /// A package payment counts as sent when any Melvivex payment has the same vendor
        /// ClientReferenceId, CheckDate and Amount and the same number of remittances. One Melvivex
        /// payment can therefore exclude several identical package payments. Vendor and Remittances
        /// are read on every payment in both arrays.
        /// </summary>
        public Payment[] IsolateUnsentPackagePayments(Payment[] packagePayments, Payment[] melvivexPayments)
        {
            packagePayments.RequireNotNull("packagePayments");
            melvivexPayments.RequireNotNull("melvivexPayments");
            _log.InfoFormat(Properties.Resources.IsolateUnsentPackagePaymentHistoriesLogMessage, packagePayments.Length, melvivexPayments.Length);

            return packagePayments.Where(x => !melvivexPayments.Any(
                                                            y =>
                                                            y.Vendor.ClientReferenceId == x.Vendor.ClientReferenceId
                                                            && y.CheckDate == x.CheckDate
                                                            && y.Amount == x.Amount
                                                            && y.Remittances.Count() == x.Remittances.Count())).ToArray();
        }
    }
}
