/*
 * Runs the payment receipts workflow. It prepares the renderer, sets the header and shows a view
 * where the user picks a direction. It then hands control to the down or up sub-controller and
 * returns that controller's status. The workflow and log managers given to the constructor are
 * passed on to the selection view model, so the view and this controller share them.
 */
using System;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Payments.Properties;
using Melvivex.Shadow.Client.Payments.ViewModels.PaymentReceipts;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentReceipts
{
    using log4net;
    public class PaymentReceiptsController: IWorkflowController
    {
        private readonly PaymentReceiptDownController _paymentsDownController;
        private readonly PaymentReceiptUpController _sendPaymentsController;
        private readonly IWorkflowRenderer _workflowRenderer;
        private readonly ILogManager _logManager;
        private readonly IWorkflowManager _workflowManager;
        private readonly ILog _log;

        /// <summary>
        /// Each dependency is checked for null before any field is set. The logger is taken for the
        /// runtime type, so a subclass logs under its own name.
        /// </summary>
        public PaymentReceiptsController(PaymentReceiptDownController paymentsDownController,
            PaymentReceiptUpController sendPaymentsController, IWorkflowRenderer workflowRenderer,
            ILogManager logManager, IWorkflowManager workflowManager)
        {
            paymentsDownController.RequireNotNull("paymentsDownController");
            sendPaymentsController.RequireNotNull("sendPaymentsController");
            workflowRenderer.RequireNotNull("workflowRenderer");
            logManager.RequireNotNull("logManager");
            workflowManager.RequireNotNull("workflowManager");

            _paymentsDownController = paymentsDownController;
            _sendPaymentsController = sendPaymentsController;
            _workflowRenderer = workflowRenderer;
            _logManager = logManager;
            _workflowManager = workflowManager;
            _log = logManager.GetLogger(GetType());
        }

        #region Implementation of IWorkflowController

        public async Task<WorkflowStatus> RunAsync()
        {
            _log.Info("RunAsync()");

            // The renderer is initialized before the header is set and the first view is
            // published.
            _workflowRenderer.Initialize();
            _workflowRenderer.HeaderTitle = Resources.PaymentReceiptWorkflowHeader;

            var paymentReceiptDownView = new PaymentReceiptDirectionSelectionViewModel(_workflowManager, _logManager);
            var result = await _workflowRenderer.PublishViewAsync(paymentReceiptDownView);

            // Any status other than Finish, such as a cancel from the selection view, is passed
            // back unchanged, and no sub-controller runs.
            if (result.Status != WorkflowStatus.Finish) return result.Status;

            // The selection view's Result picks which sub-controller runs. This method returns the
            // status of the one that runs.
            switch (result.Result)
            {
                case PaymentReceiptsWorkflowType.PaymentReceiptDown:
                    return await _paymentsDownController.RunAsync();
                case PaymentReceiptsWorkflowType.PaymentReceiptUp:
                    return await _sendPaymentsController.RunAsync();
                // A selection that matches neither direction ends the workflow as finished without
                // doing any work.
                default:
                    return WorkflowStatus.Finish;
            }
        }

        #endregion
    }
}
