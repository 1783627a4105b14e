/*
 * Handles the results of pushing bills to Melvivex in a fixed order. First it awaits an export of
 * the results, then it sends a telemetry summary through the messenger. Last it shows a results
 * view and returns that view's status. The export and view steps are awaited, so the view appears
 * only after the export has finished.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Bills.ViewModels;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Client.Integration.Telemetry;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Bills.Controllers
{
    public class BillsUpResultsHandler : IBillsUpResultsHandler 
    {
        private readonly IWorkflowRenderer _workflowRenderer;
        private readonly IWorkflowManager _workflowManager;
        private readonly ILogManager _logManager;
        private readonly IMessenger _messenger;
        private readonly IResultExporter _resultExporter;

        public BillsUpResultsHandler(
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

        public async Task<WorkflowStatus> HandleResultsAsync(PushBillResult[] pushBillsResult)
        {
            // The export is named "BillsToMelvivex"; its predicate picks results whose SendStatus
            // is Sent or Alert, the same rule the telemetry uses for sent bills.
            await _resultExporter.ExportAsync(pushBillsResult, "BillsToMelvivex",
                                              x => x.SendStatus == SendStatus.Sent || x.SendStatus == SendStatus.Alert);

            // Telemetry is sent synchronously before the view opens; its null check on the results
            // runs only after the export has already used them.
            SendBillsUpResultsTelemetry(pushBillsResult);

            var model =
                new PushBillsResultsViewModel(pushBillsResult, _workflowManager, _logManager);

            var result = await _workflowRenderer.PublishViewAsync(model);

            // Only the status of the rendered view is returned; the rest of its result is dropped.
            return result.Status;
        }

        /// <summary>
        /// Public, so it can also be called on its own without exporting or showing a view.
        /// </summary>
        public void SendBillsUpResultsTelemetry(PushBillResult[] pushBillsResult)
        {
            pushBillsResult.RequireNotNull("pushBillsResult");

            // Alert counts as sent, and statuses other than Sent, Alert and Error appear only in
            // BillCount and TotalAmount; for example Sent 100, Alert 50 and Error 20 give
            // BillCount 3, TotalAmount 170, BillsSentCount 2, BillsSentAmount 150, BillsErrorCount
            // 1 and BillsErrorAmount 20, while an empty array gives all zeros.
            var telemetryMessage = new SingleValueTelemetryMessage(
                new
                    {
                        BillCount = pushBillsResult.Length,
                        TotalAmount = pushBillsResult.Sum(x => x.AmountValue),
                        BillsSentCount = pushBillsResult.Count(
                            x => x.SendStatus == SendStatus.Sent || x.SendStatus == SendStatus.Alert),
                        BillsSentAmount =
                    pushBillsResult.Where(
                        x => x.SendStatus == SendStatus.Sent || x.SendStatus == SendStatus.Alert).Sum(x =>
                                                                                                      x.AmountValue),
                        BillsErrorCount =
                    pushBillsResult.Count(
                        x => x.SendStatus == SendStatus.Error),
                        BillsErrorAmount =
                    pushBillsResult.Where(
                        x => x.SendStatus == SendStatus.Error).Sum(x =>
                                                                   x.AmountValue)
                    })
                {
                    // Context id and session are read from the static provider at send time, tying
                    // this message to the current telemetry context.
                    ContextId = TelemetryContextProvider.ContextId,
                    Session = TelemetryContextProvider.TelemetrySession,
                    Name = "BillsUpResult"
                };

            // The messenger delivers the message to whichever recipients registered for this
            // message type.
            _messenger.Send(telemetryMessage);
        }
    }
}
