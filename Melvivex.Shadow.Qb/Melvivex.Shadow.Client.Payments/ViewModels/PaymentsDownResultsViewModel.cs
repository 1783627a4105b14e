/*
 * Prepares the results screen after payments are downloaded. Each PaymentDownResult is wrapped in
 * a view model and the list is sorted. The list is then counted into an ImportedResultsSummary of
 * failed and successful receipts.
 */
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using Melvivex.Shadow.Client.Payments.Domain;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.ViewModels
{
    public class PaymentsDownResultsViewModel : AsyncViewModel
    {
        public PaymentsDownResultsViewModel(IEnumerable<PaymentDownResult> downResults, IWorkflowManager workflowManager, ILogManager logManager)
            : base(workflowManager, logManager)
        {
            downResults.RequireNotNull("downResults");

            // OrderByDescending on a bool puts successes (true) first. Ties are then ordered by
            // vendor display name and then by check number. ToList reads downResults exactly once.
            _paymentDownResults = downResults.Select(x => new PaymentDownResultViewModel(x)).OrderByDescending(x => x.IsSuccess).ThenBy(x => x.Payment.MelvivexPayment.Vendor.DisplayName).ThenBy(x => x.Payment.MelvivexPayment.CheckNumber).ToList();

            // DownResults returns the list assigned just above, so that assignment must come
            // first. Results whose status is neither Failed nor Success land in neither count.
            ResultsSummary = new ImportedResultsSummary
                {
                    CountFailed = DownResults.Count(r => r.Payment.PaymentStatus == ReceiveStatus.Failed),
                    CountSent = DownResults.Count(r => r.Payment.PaymentStatus == ReceiveStatus.Success)
                };
        }

        private readonly List<PaymentDownResultViewModel> _paymentDownResults;

        /// <summary>
        /// Read from application settings and shared by every instance. The same setting also feeds
        /// ResultsViewModel's header.
        /// </summary>
        public static string HeaderText { get { return Properties.Settings.Default.ResultsViewHeaderText; } }

        public IEnumerable<PaymentDownResultViewModel> DownResults { get { return _paymentDownResults; } }

        public ImportedResultsSummary ResultsSummary { get; private set; }
    }
}
