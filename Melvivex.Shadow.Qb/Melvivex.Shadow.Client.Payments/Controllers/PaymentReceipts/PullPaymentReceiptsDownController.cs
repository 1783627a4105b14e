/*
 * Processes a batch of selected payment receipts. Inside a workflow manager run, it marks invalid
 * receipts as errors and persists each valid one, recording success or error on each receipt. The
 * receipt array is changed in place, and the statuses it ends up with are what the telemetry
 * message then counts and sums. Because of that order, the telemetry must be sent after the
 * workflow run has been awaited.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Melvivex.Shadow.Client.Common.Extensions;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Client.Integration.Telemetry;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentReceipts
{
    public class PullPaymentReceiptsDownController : IPullPaymentReceiptsDownController
    {
        private readonly IQuickBooksPaymentReceiptPersister _paymentReceiptPersister;
        private readonly IWorkflowManager _workflowManager;
        private readonly IMessenger _messenger;
        private readonly ILog _log;

        /// <summary>
        /// Only logManager is checked for null. The other dependencies are stored as given.
        /// </summary>
        public PullPaymentReceiptsDownController(IQuickBooksPaymentReceiptPersister paymentReceiptPersister, IWorkflowManager workflowManager, ILogManager logManager, IMessenger messenger)
        {
            logManager.RequireNotNull("logManager");

            _paymentReceiptPersister = paymentReceiptPersister;
            _workflowManager = workflowManager;
            _messenger = messenger;
            _log = logManager.GetLogger(GetType());
        }

        /// <summary>
        /// Always returns Finish, even when every receipt fails. Outcomes are reported only through
        /// each receipt's ResultStatus and ResultMessage.
        /// </summary>
        public async Task<WorkflowStatus> PullPaymentReceiptsDownAsync(PaymentReceipt[] selectedPaymentReceipts)
        {
            // flag invalid payment receipts and persist valid ones
            await _workflowManager.RunAsync(()=>
            {
                // The two steps split the array by IsValid, so invalid receipts are never
                // persisted.
                UpdateStatusOfInvalidReceipts(selectedPaymentReceipts);
                PersistValidReceipts(selectedPaymentReceipts);
            });

            // Send telemetry
            _messenger.Send(new SingleValueTelemetryMessage(new
            {
                ReceiptsSuccessCount = selectedPaymentReceipts.Count(x => x.ResultStatus == ResultsStatusEnum.Success),
                ReceiptsWarningCount = selectedPaymentReceipts.Count(x => x.ResultStatus == ResultsStatusEnum.Warning),
                ReceiptsErrorCount = selectedPaymentReceipts.Count(x => x.ResultStatus == ResultsStatusEnum.Error),
                ReceiptsTotalSuccessValue = selectedPaymentReceipts.Where(x => x.ResultStatus == ResultsStatusEnum.Success).Sum(x => x.Amount),
                ReceiptsTotalWarningValue = selectedPaymentReceipts.Where(x=> x.ResultStatus == ResultsStatusEnum.Warning).Sum(x => x.Amount),
                ReceiptsTotalErrorValue = selectedPaymentReceipts.Where(x=> x.ResultStatus == ResultsStatusEnum.Error).Sum(x => x.Amount),
            })
            {
                // ContextId and Session come from the static provider, which ties this message to
                // the current telemetry context.
                ContextId = TelemetryContextProvider.ContextId,
                Session = TelemetryContextProvider.TelemetrySession,
                Name = "ReceiptsDownResult"
            });

            // For example, take amounts 10, 20 and 5, where the receipt of 5 is invalid. The
            // message holds a success count of 2 with a total of 30, and an error count of 1 with
            // a total of 5.
            return WorkflowStatus.Finish;
        }

        private static void UpdateStatusOfInvalidReceipts(PaymentReceipt[] selectedPaymentReceipts)
        {
            foreach (var paymentReceipt in selectedPaymentReceipts.Where(x => !x.IsValid))
            {
                // An invalid receipt reports its own AlertMessage as its result text.
                paymentReceipt.ResultStatus = ResultsStatusEnum.Error;
                paymentReceipt.ResultMessage = paymentReceipt.AlertMessage;
            }
        }

        private void PersistValidReceipts(PaymentReceipt[] selectedPaymentReceipts)
        {
            foreach (var validPaymentReceipt in selectedPaymentReceipts.Where(x => x.IsValid))
            {
                // Each receipt has its own try block, so one failed persist does not stop the rest
                // of the batch.
                try
                {
                    _paymentReceiptPersister.PersistPaymentReceipt(validPaymentReceipt);
                    validPaymentReceipt.ResultStatus = ResultsStatusEnum.Success;
                }
                catch (Exception ex)
                {
                    _log.ErrorFormat("Failed to persist payment receipt. Ex: {0}", ex.Message);
                    // The failure is written both as a plain log line and through LogException
                    // together with the receipt.
                    ex.LogException(validPaymentReceipt);
                    validPaymentReceipt.ResultStatus = ResultsStatusEnum.Error;
                    // The receipt carries a user-facing message in place of the raw exception
                    // text.
                    validPaymentReceipt.ResultMessage = ex.GetUserFriendlyErrorMessage();
                }
            }
        }
    }
}
