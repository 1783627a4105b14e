/*
 * Shows the outcome of a payment history run in two steps. The payments are first written out
 * through the result exporter. They are then wrapped in a results view model that is published
 * through the workflow renderer. The export is awaited before the view is published, and the
 * status the view ends with becomes the method's result.
 */
using System.Linq;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.Strategy;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Client.Payments.ViewModels.PaymentHistory;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.Strategy
{
    /// <summary>
    /// Keeps no state beyond the injected services, so one instance can present any number of
    /// result sets.
    /// </summary>
    public class UserFacingPaymentHistoryPresentationStrategy : IPaymentHistoryResultPresentationStrategy
    {
        private readonly IResultExporter _resultExporter;
        private readonly IWorkflowRenderer _workflowRenderer;
        /// <summary>
        /// This manager and the log manager are not called here; they are only passed on to the
        /// view model.
        /// </summary>
        private readonly IWorkflowManager _workflowManager;
        private readonly ILogManager _logManager;

        public UserFacingPaymentHistoryPresentationStrategy(
            IResultExporter resultExporter,
            IWorkflowRenderer workflowRenderer,
            IWorkflowManager workflowManager,
            ILogManager logManager)
        {
            _resultExporter = resultExporter;
            _workflowRenderer = workflowRenderer;
            _workflowManager = workflowManager;
            _logManager = logManager;
        }

        /// <summary>
        /// A null array throws while the export rows are built, before anything is exported; an
        /// empty array still exports and publishes.
        /// </summary>
        public async Task<WorkflowStatus> PresentResultsAsync(Payment[] results)
        {
            // Rows are flattened to display names. A missing vendor or bank account gives a null
            // column, not an exception. Warning and Success rows go to the success file.
            await _resultExporter.ExportAsync(
                (from x in results
                    select new { Status = x.ResultStatus, x.ResultMessage, Vendor = x.Vendor?.DisplayName, BankAccount = x.BankAccount?.DisplayName, x.PaymentMethod, x.CheckNumber, x.CheckDate, x.Amount })
                    .ToArray(),
                "RecordQuickBooksPaymentsOnMelvivex", x => x.Status == ResultsStatusEnum.Warning || x.Status == ResultsStatusEnum.Success);

            // The view gets the original payment array, not the flattened export rows.
            var view = new PaymentHistoriesUpResultsViewModel(results, _workflowManager, _logManager);

            var resultView = await _workflowRenderer.PublishViewAsync(view);

            // The caller receives whatever status the published view ends with.
            return resultView.Status;
        }
    }
}
