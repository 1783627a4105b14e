/*
 * Finishes an invoices-down run. The per-invoice receive results are exported first, then
 * summarized into one telemetry message, then shown in a summary view. The view's status becomes
 * the workflow's status. Each step is finished before the next begins, so an exception from the
 * export means no telemetry is sent and no view is shown.
 */
namespace Melvivex.Shadow.Client.Invoices.Controllers
{
    using System.Linq;
    using System.Threading.Tasks;
    using GalaSoft.MvvmLight.Messaging;
    using Melvivex.Shadow.Client.Common.ViewModels;
    using Melvivex.Shadow.Client.Integration;
    using Melvivex.Shadow.Client.Integration.Bus;
    using Melvivex.Shadow.Client.Integration.Telemetry;
    using Melvivex.Shadow.Client.Integration.ViewModels;
    using Melvivex.Shadow.Client.Integration.Workflow;
    using Melvivex.Shadow.Client.Invoices.ViewModels;
    using RalveVio.Core.Log;

    public class InvoicesDownResultsHandler : IInvoicesDownResultsHandler
    {
        private readonly IWorkflowRenderer _workflowRenderer;
        private readonly IWorkflowManager _workflowManager;
        private readonly ILogManager _logManager;
        private readonly IMessenger _messenger;
        private readonly IResultExporter _resultExporter;

        public InvoicesDownResultsHandler(
            IWorkflowRenderer workflowRenderer,
            IWorkflowManager workflowManager,
            ILogManager logManager,
            IMessenger messenger,
            IResultExporter resultExporter)
        {
            _workflowRenderer = workflowRenderer;
            _workflowManager = workflowManager;
            _logManager = logManager;
            _messenger = messenger;
            _resultExporter = resultExporter;
        }

        public async Task<WorkflowStatus> HandleResultsAsync(ReceiveInvoiceResult[] receiveInvoiceResults)
        {
            // Results are exported under the name InvoicesToQuickBooks, with the Succeeded flag as
            // the predicate given to the exporter. This is a different test from the ReceiveStatus
            // checks used for telemetry.
            await _resultExporter.ExportAsync(receiveInvoiceResults, "InvoicesToQuickBooks", x => x.Succeeded);
            SendInvoicesDownResultsTelemetry(receiveInvoiceResults);

            // Display summary view until user completes the workflow.
            var resultViewModel = new InvoicesDownResultsViewModel(receiveInvoiceResults, _workflowManager, _logManager);
            // The handler waits here until the summary view returns. The caller gets that view's
            // status back, not the outcome of the export or the telemetry.
            var result = await _workflowRenderer.PublishViewAsync(resultViewModel);
            return result.Status;
        }

        /// <summary>
        /// Builds one telemetry message named DownloadedInvoices. Success and Alert both count as
        /// success, Error counts as error, and any other status counts only in the totals. For
        /// example, Success 100, Alert 50 and Error 25 give Count 3, TotalAmount 175, SuccessCount
        /// 2, SuccessAmount 150, ErrorCount 1 and ErrorAmount 25. An empty array gives zero for
        /// every count and amount.
        /// </summary>
        private void SendInvoicesDownResultsTelemetry(ReceiveInvoiceResult[] receiveInvoiceResults)
        {
            // Send results to the telemetry service.
            _messenger.Send(new SingleValueTelemetryMessage(new
            {
                Count = receiveInvoiceResults.Count(),
                TotalAmount = receiveInvoiceResults.Sum(x => x.Amount),
                SuccessCount = receiveInvoiceResults.Count(x => x.ReceiveStatus == ReceiveStatus.Success || x.ReceiveStatus == ReceiveStatus.Alert),
                SuccessAmount = receiveInvoiceResults.Where(x => x.ReceiveStatus == ReceiveStatus.Success || x.ReceiveStatus == ReceiveStatus.Alert).Sum(x => x.Amount),
                ErrorCount = receiveInvoiceResults.Count(x => x.ReceiveStatus == ReceiveStatus.Error),
                ErrorAmount = receiveInvoiceResults.Where(x => x.ReceiveStatus == ReceiveStatus.Error).Sum(x => x.Amount),
            })
            {
                // The context id and session are read from the static TelemetryContextProvider
                // when the message is built, not stored by this handler.
                ContextId = TelemetryContextProvider.ContextId,
                Session = TelemetryContextProvider.TelemetrySession,
                Name = "DownloadedInvoices"
            });
        }
    }
}
