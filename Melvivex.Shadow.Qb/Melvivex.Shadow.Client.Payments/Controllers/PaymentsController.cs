/*
 * Runs the top-level payments workflow. It resets the renderer and shows a direction-selection
 * view, then hands control to one of three injected sub-controllers according to the chosen
 * PaymentsWorkflowType. Any status other than Success, from the selection view or from the
 * sub-workflow, is passed back to the caller unchanged. Each call makes one selection and runs at
 * most one sub-workflow; the only shared state is the injected collaborators.
 */
using System;
using System.Threading.Tasks;
using log4net;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Payments.Controllers.PaymentHistoryUp;
using Melvivex.Shadow.Client.Payments.ViewModels;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using Melvivex.Shadow.Client.Payments.Properties;
using Melvivex.Shadow.Client.Common.ViewModels;

namespace Melvivex.Shadow.Client.Payments.Controllers
{
    /// <summary>
    /// Top-level entry point for payments; callers read the returned WorkflowStatus to decide what
    /// to do next.
    /// </summary>
    public class PaymentsController : IWorkflowController
    {
        private readonly PaymentsDownController _paymentsDownController;
        private readonly PaymentCommandsController _sendPaymentsController;
        private readonly SendPaymentHistoryUpController _sendPaymentHistoryUpController;
        private readonly IWorkflowRenderer _workflowRenderer;
        private readonly ILogManager _logManager;
        private readonly IWorkflowManager _workflowManager;
        private readonly ILog _log;

        public PaymentsController(
            PaymentsDownController paymentsDownController,
            PaymentCommandsController sendPaymentsController,
            SendPaymentHistoryUpController sendPaymentHistoryUpController,
            IWorkflowRenderer workflowRenderer,
            ILogManager logManager,
            IWorkflowManager workflowManager)
        {
            // Null checks run before any field is assigned, so a failing check leaves no partly
            // built controller.
            paymentsDownController.RequireNotNull("paymentsDownController");
            sendPaymentsController.RequireNotNull("sendPaymentsController");
            workflowRenderer.RequireNotNull("workflowRenderer");
            logManager.RequireNotNull("logManager");

            _paymentsDownController = paymentsDownController;
            _sendPaymentsController = sendPaymentsController;
            _sendPaymentHistoryUpController = sendPaymentHistoryUpController;
            _workflowRenderer = workflowRenderer;
            _logManager = logManager;
            _workflowManager = workflowManager;
            // The logger is named from GetType(), so a subclass logs under its own runtime type.
            _log = logManager.GetLogger(GetType());
        }

        public async Task<WorkflowStatus> RunAsync()
        {
            _log.Info("RunAsync()");

            // The renderer is initialized and given the payments header before the first view is
            // published, so that view appears under this title.
            _workflowRenderer.Initialize();
            _workflowRenderer.HeaderTitle = Resources.WorkflowHeader;

            // 1. get payment direction:
            {
                // The selection view gets the workflow and log managers; its published outcome
                // carries a Status and a PaymentsWorkflowType Result.
                var paymentDirectionSelectVm = new PaymentDirectionSelectionViewModel(_workflowManager, _logManager);

                var paymentDirOutcome = await _workflowRenderer.PublishViewAsync(paymentDirectionSelectVm);
                // A non-Success status from the selection view ends the workflow at once, and
                // Result is never read in that case.
                switch (paymentDirOutcome.Status)
                {
                    case WorkflowStatus.Success:
                        break;
                    default:
                        return paymentDirOutcome.Status;
                }

                var paymentsWorkflow = paymentDirOutcome.Result;
                // The chosen type selects exactly one sub-controller, and that sub-controller owns
                // every step from here.
                switch (paymentsWorkflow)
                {
                    // Each branch runs its sub-workflow, returns any non-Success status as is, and
                    // otherwise falls through to the final Success.
                    case PaymentsWorkflowType.PaymentHistoryDown:
                        var paymentsDownOutcome = await _paymentsDownController.RunAsync();
                        switch (paymentsDownOutcome)
                        {
                            case WorkflowStatus.Success:
                                break;
                            default:
                                return paymentsDownOutcome;
                        }
                        break;
                    case PaymentsWorkflowType.SendPayments:
                        var sendPaymentsOutcome = await _sendPaymentsController.RunAsync();
                        switch (sendPaymentsOutcome)
                        {
                            case WorkflowStatus.Success:
                                break;
                            default:
                                return sendPaymentsOutcome;
                        }
                        break;
                    case PaymentsWorkflowType.PaymentHistoryUp:
                        var sendPaymentsHistoryUpOutcome = await _sendPaymentHistoryUpController.RunAsync();
                        switch (sendPaymentsHistoryUpOutcome)
                        {
                            case WorkflowStatus.Success:
                                break;
                            default:
                                return sendPaymentsHistoryUpOutcome;
                        }
                        break;
                    // Back and any unlisted enum value both end the workflow with Success rather
                    // than an error status.
                    case PaymentsWorkflowType.Back:
                    default:
                        return WorkflowStatus.Success;
                }
            }
            // Reached only after a sub-workflow has reported Success.
            return WorkflowStatus.Success;
        }
    }
}
