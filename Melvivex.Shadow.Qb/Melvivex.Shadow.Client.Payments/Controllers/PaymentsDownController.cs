/*
 * Runs the payment-history download flow: authorize, load paired vendors and bank accounts, let
 * the user select payments, pull them, then pass the pulled results to a results handler. The
 * steps sit inside a do/while(true) loop, so a Back from the selection step restarts from
 * authorization. Every other path leaves through a return. A non-Success status from any step is
 * returned immediately, and paymentsDownToPull carries the selection into the pull step.
 */
using System.Linq;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Payments.Authorizer;
using Melvivex.Shadow.Client.Payments.Handler;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using Melvivex.Shadow.Client.Payments.Properties;
using Melvivex.Shadow.Client.Common.ViewModels;
using log4net;

namespace Melvivex.Shadow.Client.Payments.Controllers
{
    /// <summary>
    /// PaymentsController dispatches to this class when the user picks the history-down workflow.
    /// </summary>
    public class PaymentsDownController : IWorkflowController
    {
        private readonly IPaymentsDownPairedVendorsController _pairedVendorsController;
        private readonly IPairedBankAccountsController _pairedBankAccountsController;
        private readonly ISelectPaymentsDownController _selectPaymentsDownController;
        private readonly IPullPaymentsDownController _pullPaymentsDownController;
        private readonly IWorkflowRenderer _workflowRenderer;
        private readonly IPaymentDownAuthorizer _authorizer;
        private readonly IPaymentsDownResultsHandler _resultsHandler;
        private readonly ILog _log;

        public PaymentsDownController(
            IPaymentsDownPairedVendorsController pairedVendorsController,
            IPairedBankAccountsController pairedBankAccountsController,
            ISelectPaymentsDownController selectPaymentsDownController,
            IPullPaymentsDownController pullPaymentsDownController,
            ILogManager logManager,
            IWorkflowRenderer workflowRenderer,
            IPaymentDownAuthorizer authorizer,
            IPaymentsDownResultsHandler resultsHandler
            )
        {
            // The log manager is checked because it is dereferenced below to build the logger.
            pairedVendorsController.RequireNotNull("pairedVendorsController");
            pairedBankAccountsController.RequireNotNull("pairedBankAccountsController");
            selectPaymentsDownController.RequireNotNull("selectPaymentsDownController");
            pullPaymentsDownController.RequireNotNull("pullPaymentsDownController");
            logManager.RequireNotNull("logManager");

            _pairedVendorsController = pairedVendorsController;
            _pairedBankAccountsController = pairedBankAccountsController;
            _selectPaymentsDownController = selectPaymentsDownController;
            _pullPaymentsDownController = pullPaymentsDownController;
            _workflowRenderer = workflowRenderer;
            _authorizer = authorizer;
            _resultsHandler = resultsHandler;
            _log = logManager.GetLogger(GetType());
        }

        public async Task<WorkflowStatus> RunAsync()
        {
            _log.Info("RunAsync()");

            // Sets the header and initializes the renderer before the loop, so a restart after
            // Back keeps the same renderer state.
            _workflowRenderer.HeaderTitle = Resources.WorkflowHeader;
            _workflowRenderer.Initialize();

            // Starts as an empty array so the variable is always assigned before the selection
            // step overwrites it.
            var paymentsDownToPull = new Payment[0];

            // Each pass repeats every step from authorization; only the Back branch below starts
            // another pass.
            do
            {
                // Authorization runs on every pass, including after Back, so the session is
                // checked again before data is reloaded.
                var authOutcome = await _authorizer.AuthorizeAsync();
                switch (authOutcome)
                {
                    case WorkflowStatus.Success:
                        break;
                    default:
                        return authOutcome;
                }

                var pairedVendorsOutcome = await _pairedVendorsController.GetPairedVendorsAsync();
                switch (pairedVendorsOutcome.Status)
                {
                    case WorkflowStatus.Success:
                        break;
                    default:
                        return pairedVendorsOutcome.Status;
                }
                var pairedVendors = pairedVendorsOutcome.Result;

                // The variable holds the bank-account outcome, and its Result becomes
                // userBankAccounts.
                var pairedBankAccountsController = await _pairedBankAccountsController.GetPairedBankAccountsAsync();
                switch (pairedBankAccountsController.Status)
                {
                    case WorkflowStatus.Success:
                        break;
                    default:
                        return pairedBankAccountsController.Status;
                }
                var userBankAccounts = pairedBankAccountsController.Result;

                // Selection is offered against the vendors and accounts just loaded on this pass.
                var selectedPaymentsOutcome = await _selectPaymentsDownController.GetSelectedPaymentsAsync(
                    pairedVendors,
                    userBankAccounts);

                switch (selectedPaymentsOutcome.Status)
                {
                    case WorkflowStatus.Success:
                        paymentsDownToPull = selectedPaymentsOutcome.Result.ToArray();
                        break;
                    // The continue goes to the while(true) condition, so the next pass starts
                    // again at authorization and reloads vendors and accounts.
                    case WorkflowStatus.Back:
                        continue;
                    default:
                        return selectedPaymentsOutcome.Status;
                }

                // Confirming with nothing selected ends with Success; the pull step and the
                // results handler are both skipped. For example, zero selected payments gives
                // Length 0 and returns here.
                if (paymentsDownToPull.Length == 0)
                {
                    return WorkflowStatus.Success;
                }

                // This pull call is synchronous and is not awaited.
                var pullPaymentsDownOutcome = _pullPaymentsDownController.PullPaymentsDown(paymentsDownToPull);
                switch (pullPaymentsDownOutcome.Status)
                {
                    case WorkflowStatus.Success:
                        break;
                    default:
                        return pullPaymentsDownOutcome.Status;
                }

                // handle results
                var handleResultsOutcome = await _resultsHandler.HandlePaymentDownResults(pullPaymentsDownOutcome.Result.ToArray());
                // The handler's status becomes the workflow's final result, so this pass ends the
                // loop whatever the handler returns.
                return handleResultsOutcome;
            }
            while (true);
        }
    }
}
