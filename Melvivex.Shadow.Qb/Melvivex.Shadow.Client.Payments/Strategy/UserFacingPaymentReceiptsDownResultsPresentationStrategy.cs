using System.Linq;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Payments.ViewModels.PaymentReceipts;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.Strategy
{
    /// <summary>
    /// Exports the results, then shows them and returns the status the screen ends with.
    /// </summary>
    public class UserFacingPaymentReceiptsDownResultsPresentationStrategy : IPaymentReceiptsDownResultsPresentationStrategy
    {
        private readonly IResultExporter _resultExporter;
        private readonly IWorkflowManager _workflowManager;
        private readonly IWorkflowRenderer _workflowRenderer;
        private readonly ILogManager _logManager;

        public UserFacingPaymentReceiptsDownResultsPresentationStrategy(
            IResultExporter resultExporter,
            IWorkflowManager workflowManager,
            IWorkflowRenderer workflowRenderer,
            ILogManager logManager)
        {
            _resultExporter = resultExporter;
            _workflowManager = workflowManager;
            _workflowRenderer = workflowRenderer;
            _logManager = logManager;
        }

        public async Task<WorkflowStatus> PresentResultsAsync(PaymentReceipt[] results)
        {
			// Awaited first, so the screen opens only once the export completes. A receipt with no
			// customer exports a null name, and the success file takes the Warning and Success rows.
			await _resultExporter.ExportAsync(
				results.Select(x => new { Status = x.ResultStatus, x.ResultMessage, Customer = x.Customer != null ? x.Customer.DisplayName : null, x.PaymentMethod, x.ReferenceNumber, x.DocumentDate, x.Amount }).ToArray(),
				"PaymentReceiptsToQuickBooks",
				x => x.Status == ResultsStatusEnum.Warning || x.Status == ResultsStatusEnum.Success );

            // Built through the workflow manager, as the results of receipts brought into QuickBooks.
            var resultsViewModel = await _workflowManager.RunAsync(() => new PaymentReceiptsDownResultsViewModel(results, _workflowManager, _logManager, isImport: true));

            var viewResult = await _workflowRenderer.PublishViewAsync(resultsViewModel);

            return viewResult.Status;
        }
    }
}
