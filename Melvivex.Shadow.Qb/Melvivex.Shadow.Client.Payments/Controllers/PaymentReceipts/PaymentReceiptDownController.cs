/*
 * Drives the download of payment receipts as one workflow. It sets up the renderer, then
 * authorizes, gets paired customers, lets the user select receipts for them, pulls those receipts
 * down and presents the results. Each step returns a WorkflowStatus, and any status other than
 * Success ends the run with that status. The one exception is a Restart from receipt selection,
 * which starts again from authorization. The collaborators are injected, and only the logger is
 * derived here.
 */
using System.Linq;
using System.Threading.Tasks;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Payments.Authorizer;
using Melvivex.Shadow.Client.Payments.Properties;
using Melvivex.Shadow.Client.Payments.Strategy;
using Melvivex.Shadow.Domain.Sync;
using log4net;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentReceipts
{
    public class PaymentReceiptDownController : IWorkflowController
    {
        private readonly ILog _log;
        private readonly IPaymentReceiptsDownPairedCustomersController _pairedCustomersController;
        private readonly ISelectPaymentReceiptsDownController _selectPaymentReceiptsDownController;
        private readonly IWorkflowRenderer _workflowRenderer;
        private readonly IPullPaymentReceiptsDownController _pullPaymentReceiptsDownController;
        private readonly IPaymentReceiptDownAuthorizer _authorizer;
        private readonly IPaymentReceiptsDownResultsPresentationStrategy _resultsPresentationStrategy;

        public PaymentReceiptDownController(ILogManager logManager, IPaymentReceiptsDownPairedCustomersController pairedCustomersController,
            ISelectPaymentReceiptsDownController selectPaymentReceiptsDownController, IWorkflowRenderer workflowRenderer,
            IPullPaymentReceiptsDownController pullPaymentReceiptsDownController, IPaymentReceiptDownAuthorizer authorizer,
            IPaymentReceiptsDownResultsPresentationStrategy resultsPresentationStrategy)
        {
            logManager.RequireNotNull("logManager");

            _pairedCustomersController = pairedCustomersController;
            _selectPaymentReceiptsDownController = selectPaymentReceiptsDownController;
            _workflowRenderer = workflowRenderer;
            _pullPaymentReceiptsDownController = pullPaymentReceiptsDownController;
            _authorizer = authorizer;
            _resultsPresentationStrategy = resultsPresentationStrategy;
            // The logger is named for the runtime type, so a subclass would log under its own
            // name.
            _log = logManager.GetLogger(GetType());
        }

        public async Task<WorkflowStatus> RunAsync()
        {
            _log.Info("RunAsync()");

            _workflowRenderer.HeaderTitle = Resources.WorkflowHeader;
            // The header title is set before Initialize, so the renderer is initialized with the
            // workflow heading already in place.
            _workflowRenderer.Initialize();

            // Starts empty and is replaced before use, because the pull and presentation steps are
            // reached only after a successful, non-empty selection.
            var paymentReceiptsToProcess = new PaymentReceipt[0];

            while (true)
            {
                // Authorization and pairing run again on every pass, so a Restart from selection
                // repeats both before selection is offered again.
                var status = await _authorizer.AuthorizeAsync();
                if (status != WorkflowStatus.Success)
                    return status;

                var pairedCustomersResult = await _pairedCustomersController.GetPairedCustomersAsync();
                if (pairedCustomersResult.Status != WorkflowStatus.Success)
                    return pairedCustomersResult.Status;

                var paymentReceiptsResult =
                    await _selectPaymentReceiptsDownController.GetSelectedPaymentReceiptsAsync(
                        pairedCustomersResult.Result);
                if (paymentReceiptsResult.Status == WorkflowStatus.Success)
                {
                    // An empty selection ends the workflow as a success without pulling or
                    // presenting anything.
                    if (!paymentReceiptsResult.Result.Any())
                        return WorkflowStatus.Success;

                    // Copied to an array once so that the pull and the results presentation work
                    // on the same receipts, even if the selection result is a lazy sequence.
                    paymentReceiptsToProcess = paymentReceiptsResult.Result.ToArray();
                }
                else if (paymentReceiptsResult.Status == WorkflowStatus.Restart)
                    continue;
                else
                    return paymentReceiptsResult.Status;

                status = await _pullPaymentReceiptsDownController.PullPaymentReceiptsDownAsync(
                        paymentReceiptsToProcess);
                if (status != WorkflowStatus.Success)
                    return status;

                // The loop never repeats past this point; the presentation strategy's status
                // becomes the workflow result.
                return await _resultsPresentationStrategy.PresentResultsAsync(paymentReceiptsToProcess);
            }
        }
    }
}
