/*
 * Processes an array of received-bill results in three steps: it sends one telemetry message
 * summarizing counts and amount totals, logs how many results arrived, and then passes the array
 * to the injected result strategy. The strategy alone decides the returned workflow status. The
 * handler keeps no state between calls beyond its injected logger, messenger and strategy.
 */
namespace Melvivex.Shadow.Client.Bills.Controllers
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Threading;

    using GalaSoft.MvvmLight.Messaging;

    using log4net;

    using Melvivex.Shadow.Client.Bills.Strategy;
    using Melvivex.Shadow.Client.Common.ViewModels;
    using Melvivex.Shadow.Client.Integration.Bus;
    using Melvivex.Shadow.Client.Integration.Properties;
    using Melvivex.Shadow.Client.Integration.Workflow;
    using Melvivex.Shadow.Domain.Sync;
    using Melvivex.Shadow.Domain.Sync.Services;
    using RalveVio.Core.CodeContracts;
    using RalveVio.Core.Log;

    using ReceiveBillResult = Melvivex.Shadow.Domain.Sync.ReceiveBillResult;

    public class BillsDownResultsHandler : IBillsDownResultsHandler
    {
        private readonly ILog _log;
        private readonly IMessenger _messenger;
        private readonly IBillsResultStrategy _resultStrategy;

        public BillsDownResultsHandler(ILogManager logManager, IMessenger messenger, IBillsResultStrategy resultStrategy)
        {
            logManager.RequireNotNull("logManager");
            _messenger = messenger;
            _resultStrategy = resultStrategy;
            _log = logManager.GetLogger(GetType());
        }

        public async Task<WorkflowStatus> HandleResultsAsync(ReceiveBillResult[] receiveBillResult)
        {
            // The null check must come first because the telemetry step enumerates the array
            // several times.
            receiveBillResult.RequireNotNull("receiveBillResult");

            // Telemetry is sent before the strategy runs, so it is already recorded even if
            // presenting the results later throws.
            SendBillsDownResultsTelemetry(receiveBillResult);

            _log.Info(string.Format("{0} receiveBillResult:{1}", "HandleResultsAsync", receiveBillResult.Count()));

            // The workflow status is whatever the strategy returns; this handler adds nothing to
            // it.
            return await _resultStrategy.PresentResultsAsync(receiveBillResult);
        }

        private void SendBillsDownResultsTelemetry(ReceiveBillResult[] receiveBillResult)
        {
            // Success and Alert both count as succeeded and Error counts as failed, while every
            // result counts toward the receivable totals. For example, amounts of 100 (Success),
            // 50 (Alert) and 20 (Error) give receivable 3/170, succeeded 2/150 and failed 1/20. An
            // empty array gives zeros throughout.
            _messenger.Send(
                        new SingleValueTelemetryMessage(new
                        {
                            ReceivableCount = receiveBillResult.Count(),
                            ReceivableValue = receiveBillResult.Sum(x => x.AmountValue),
                            SucceededCount = receiveBillResult.Count(x => x.ReceiveStatus == ReceiveStatus.Success || x.ReceiveStatus == ReceiveStatus.Alert),
                            SucceededValue = receiveBillResult.Where(x => x.ReceiveStatus == ReceiveStatus.Success || x.ReceiveStatus == ReceiveStatus.Alert).Sum(x => x.AmountValue),
                            FailedCount = receiveBillResult.Count(x => x.ReceiveStatus == ReceiveStatus.Error),
                            FailedValue = receiveBillResult.Where(x => x.ReceiveStatus == ReceiveStatus.Error).Sum(x => x.AmountValue),
                        })
                        {
                            // The context id and session tie this message to the current telemetry
                            // context kept by the provider.
                            ContextId = TelemetryContextProvider.ContextId,
                            Session = TelemetryContextProvider.TelemetrySession,
                            Name = "BillsDownResults"
                        });
        }
    }
}
