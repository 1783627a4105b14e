/*
 * Runs the top-level invoice workflow. It sets the header title and initializes the renderer, then
 * shows a screen where the user picks a direction. It hands control to one of two sub-controllers
 * based on that choice and returns that controller's status unchanged. Once it delegates, the
 * chosen branch owns the rest of the run and this controller does no more work.
 */
namespace Melvivex.Shadow.Client.Invoices.Controllers
{
    using System.Threading.Tasks;
    using Melvivex.Shadow.Client.Common.ViewModels;
    using Melvivex.Shadow.Client.Integration.Workflow;
    using Melvivex.Shadow.Client.Integration.ViewModels;
    using RalveVio.Core.CodeContracts;
    using RalveVio.Core.Log;
    using Melvivex.Shadow.Client.Invoices.ViewModels;

    public class InvoicesController : IWorkflowController
    {
        private readonly IWorkflowRenderer _renderer;
        private readonly ILogManager _logManager;
        private readonly IWorkflowManager _workflowManager;
        private readonly PullDownInvoicesController _pullDownInvoicesController;
        private readonly SendInvoicesUpController _sendInvoicesUpController;

        private readonly log4net.ILog _log;

        public InvoicesController(
            IWorkflowRenderer renderer,
            ILogManager logManager,
            IWorkflowManager workflowManager,
            PullDownInvoicesController pullDownInvoicesController,
            SendInvoicesUpController sendInvoicesUpController)
        {
            renderer.RequireNotNull("renderer");
            logManager.RequireNotNull("logManager");

            _renderer = renderer;
            _logManager = logManager;
            _workflowManager = workflowManager;
            _pullDownInvoicesController = pullDownInvoicesController;
            _sendInvoicesUpController = sendInvoicesUpController;

            _log = logManager.GetLogger(GetType());
        }

        public async Task<WorkflowStatus> RunAsync()
        {
            _log.Info("RunAsync()");

            // Render the first view and await user input.
            _renderer.HeaderTitle = Properties.Resources.WorkflowHeader;
            _renderer.Initialize();
            // PublishViewAsync returns a status and the user's chosen direction. The direction is
            // read only after the status has been checked as Completed.
            var directionSelectionResult = await _renderer.PublishViewAsync(new InvoiceDirectionSelectionViewModel(_workflowManager, _logManager));
            // Any status other than Completed, such as a cancel, ends the workflow here and goes
            // straight back to the caller. Neither sub-controller runs in that case.
            if (directionSelectionResult.Status != WorkflowStatus.Completed)
            {
                _log.Info("Workflow Selection Cancelled");
                return directionSelectionResult.Status;
            }

            // Only InvoicesDown picks the pull-down path. Every other value of Result falls
            // through to the send-up path below.
            if (directionSelectionResult.Result == InvoicesWorkflowType.InvoicesDown)
            {
                _log.Info("invoicesDownWorkflow selected");
                return await _pullDownInvoicesController.RunAsync();
            }

            _log.Info("invoicesUpWorkflow selected");
            return await _sendInvoicesUpController.RunAsync();
        }
    }
}
