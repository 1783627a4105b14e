/*
 * Turns payment receipt results into row view models, orders them and builds a count summary. The
 * summary type depends on whether the run was an import or an export. Both summaries are counted
 * the same way from the sorted rows.
 */
using System.Linq;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Payments.Properties;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.ViewModels.PaymentReceipts
{
    public class PaymentReceiptsDownResultsViewModel : AsyncViewModel
    {
        private readonly PaymentReceiptDownResultsViewModel[] _results;

        public PaymentReceiptsDownResultsViewModel(PaymentReceipt[] results, IWorkflowManager workflowManager, ILogManager logManager, bool isImport) : base(workflowManager, logManager)
        {
            // A null results array fails here, before the projection runs.
            results.RequireNotNull("results");

            // OrderByDescending on IsSuccess puts successes first, then rows sort by customer
            // display name and reference number; every receipt needs a non-null Customer. For
            // example, a failed receipt for customer A and a successful one for customer B put B
            // first.
            _results = results.Select(x => new PaymentReceiptDownResultsViewModel() {PaymentReceipt = x}).OrderByDescending(x => x.IsSuccess).ThenBy(x => x.PaymentReceipt.Customer.DisplayName).ThenBy(x => x.PaymentReceipt.ReferenceNumber).ToArray();

            // Only the concrete summary type differs between the branches. Statuses other than
            // Success and Failed count in neither total; with 3 successes, 1 failure and 1 other
            // status, CountSent is 3 and CountFailed is 1.
            if (isImport)
            {
                ResultsSummary = new ImportedResultsSummary()
                    {
                        CountFailed = Results.AsEnumerable().Count(r => r.PaymentReceipt.ResultStatus == ResultsStatusEnum.Failed),
                        CountSent = Results.AsEnumerable().Count(r => r.PaymentReceipt.ResultStatus == ResultsStatusEnum.Success)
                    };
            }
            else
            {
                ResultsSummary = new ExportedResultsSummary()
                    {
                        CountFailed = Results.AsEnumerable().Count(r => r.PaymentReceipt.ResultStatus == ResultsStatusEnum.Failed),
                        CountSent = Results.AsEnumerable().Count(r => r.PaymentReceipt.ResultStatus == ResultsStatusEnum.Success)
                    };
            }
        }
        
        /// <summary>
        /// This header comes from application settings, not from the resources used by the other
        /// headers.
        /// </summary>
        public static string HeaderText
        {
            get { return Settings.Default.ResultsViewHeaderText; }
        }

        public PaymentReceiptDownResultsViewModel[] Results
        {
            get { return _results; }
        }

        public ResultsSummary ResultsSummary { get; private set; }
    }
}
