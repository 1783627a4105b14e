/*
 * PresentResultsAsync exports the receipts and then shows them, awaiting each step in turn, so a
 * failed export throws before any view is published.
 */
using System.Linq;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.Strategy;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Client.Payments.ViewModels.PaymentReceipts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.Strategy
{
    public class UserFacingPaymentReceiptResultsPresentationStrategy : IPaymentReceiptsUpResultsPresentationStrategy
    {
        private readonly IWorkflowRenderer _workflowRenderer;
        private readonly IWorkflowManager _workflowManager;
        private readonly ILogManager _logManager;
        private readonly IResultExporter _resultExporter;

        public UserFacingPaymentReceiptResultsPresentationStrategy(
            IWorkflowRenderer workflowRenderer,
            IWorkflowManager workflowManager,
            ILogManager logManager,
            IResultExporter resultExporter)
        {
            _workflowRenderer = workflowRenderer;
            _workflowManager = workflowManager;
            _logManager = logManager;
            _resultExporter = resultExporter;
        }

        /// <summary>
        /// This always returns Completed and ignores how the view closed. Export still finishes
        /// before the view is shown, and an empty array still runs both steps.
        /// </summary>
        public async Task<WorkflowStatus> PresentResultsAsync(PaymentReceipt[] results)
        {
            // Each receipt is flattened to its status, message, customer name, payment method,
            // reference, date and amount. A receipt with no customer gives a null DisplayName
            // instead of throwing, while a null array makes the query throw ArgumentNullException.
            await _resultExporter.ExportAsync(
                (from x in results
                 select new { Status = x.ResultStatus, x.ResultMessage, x.Customer?.DisplayName, x.PaymentMethod, x.ReferenceNumber, x.DocumentDate, x.Amount })
                .ToArray(),
                "PaymentReceiptsToMelvivex", x => x.Status == ResultsStatusEnum.Warning || x.Status == ResultsStatusEnum.Success);

            // The view model gets the full array, not only the rows the predicate picks.
            var view = new PaymentReceiptsDownResultsViewModel(results, _workflowManager, _logManager, false);

            // The method returns only after PublishViewAsync has completed.
            await _workflowRenderer.PublishViewAsync(view);

            return WorkflowStatus.Completed;
        }
    }
}
