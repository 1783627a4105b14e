/*
 * Prepares the results screen after payments are sent. Each Payment is wrapped in a
 * SendPaymentResultViewModel and the list is ordered for display. Its outcomes are counted into a
 * SentResultsSummary.
 */
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.ViewModels
{
    public class ResultsViewModel : AsyncViewModel
    {
        public ResultsViewModel(Payment[] sentResults, IWorkflowManager workflowManager, ILogManager logManager)
            : base(workflowManager, logManager)
        {
            sentResults.RequireNotNull("sentResults");

            // Ordering by the bool Failed puts non-failed payments (false) first. Ties are then
            // ordered by vendor name and then by check number.
            _sendPaymentResults = sentResults.Select(x => new SendPaymentResultViewModel(x)).OrderBy(x => x.Payment.Failed).ThenBy(x => x.Payment.Vendor.Name).ThenBy(x => x.Payment.CheckNumber).ToList();

            // Failed means none of the three flags is set, which matches ResultConverter's
            // "Failed". The other counts can overlap: a payment both Sent and PendingApproval adds
            // to CountSent and CountPending, so TotalCount can exceed the number of payments.
            ResultsSummary = new SentResultsSummary
            {
                CountFailed = sentResults.Count(r => !r.Sent && !r.PendingApproval && !r.Voided),
                CountSent = sentResults.Count(r => r.Sent),
                CountPending = sentResults.Count(r => r.PendingApproval),
                CountVoided = sentResults.Count(r => r.Voided)
            };
        }

        private readonly List<SendPaymentResultViewModel> _sendPaymentResults;

        public static string HeaderText { get { return Properties.Settings.Default.ResultsViewHeaderText; } }

        public List<SendPaymentResultViewModel> SentPaymentResults { get { return _sendPaymentResults; } }

        public SentResultsSummary ResultsSummary { get; private set; }
    }
}
