/*
 * Drives the upload of payment history as a workflow. It resets the renderer, checks
 * authorization, asks the selection controller for payments until it stops answering Retry, and
 * hands a non-empty selection to the send controller. The first non-success status from
 * authorization, selection or sending ends the run and is returned as is. Success is returned only
 * when every stage passes, or when the selection reports Success with an empty array.
 */
using System.Linq;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Payments.Authorizer;
using Melvivex.Shadow.Client.Payments.Properties;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentHistoryUp
{
    using System;

    using Melvivex.Shadow.Client.Integration.Workflow;

    public class SendPaymentHistoryUpController : IWorkflowController
    {
        private readonly ISelectPaymentHistoriesController _selectPaymentHistoriesController;
        private readonly ISendSelectedPaymentHistoriesController _sendSelectedPaymentHistoriesController;
        private readonly IWorkflowRenderer _workflowRenderer;
        private readonly IPaymentHistoryUpAuthorizer _authorizer;
        private readonly log4net.ILog _log;

        public SendPaymentHistoryUpController(
            ILogManager logManager,
            ISelectPaymentHistoriesController selectPaymentHistoriesController,
            ISendSelectedPaymentHistoriesController sendSelectedPaymentHistoriesController,
            IWorkflowRenderer workflowRenderer,
            IPaymentHistoryUpAuthorizer authorizer)
        {
            _selectPaymentHistoriesController = selectPaymentHistoriesController;
            _sendSelectedPaymentHistoriesController = sendSelectedPaymentHistoriesController;
            _workflowRenderer = workflowRenderer;
            _authorizer = authorizer;
            // Only logManager is checked here; the other four dependencies are stored as given.
            logManager.RequireNotNull("logManager");
            _log = logManager.GetLogger(GetType());
        }

        /// <summary>
        /// Runs the send workflow: authorize, let the user pick payments, then send them. Any
        /// non-success status from authorization, selection or the send is returned unchanged.
        /// </summary>
        public async Task<WorkflowStatus> RunAsync()
        {
            _workflowRenderer.Initialize();
            _log.Info(Resources.StartSendPaymentHistoryLogMessage);

            var authorizeStatus = await _authorizer.AuthorizeAsync();
            if (authorizeStatus != WorkflowStatus.Success)
                return authorizeStatus;

            WorkflowResult<Payment[]> selectResult;
            // There is no retry limit: the selection controller is asked again for as long as it
            // answers Retry, and only another status leaves the loop.
            do
            {
                selectResult = await _selectPaymentHistoriesController.GetSelectedPaymentHistoriesAsync();
            } while (selectResult.Status == WorkflowStatus.Retry);

            // Sending needs both a Success status and a non-empty result. Success with an empty
            // array falls to the else branch and returns Success, so the send controller is never
            // called.
            if (selectResult.Status == WorkflowStatus.Success && selectResult.Result.Any())
            {
                // A failed or cancelled send ends the run with its status.
                var sendResult = await _sendSelectedPaymentHistoriesController.SendSelectedPaymentHistoriesAsync(selectResult.Result);
                if (sendResult != WorkflowStatus.Success)
                    return sendResult;
            }
            else
            {
                // Any status other than Success or Retry from selection, such as a cancel, ends
                // the run here unchanged.
                return selectResult.Status;
            }

            return WorkflowStatus.Success;
        }
    }
}
