/*
 * Runs the payment-commands workflow. It sets the renderer header, initializes the renderer, asks
 * the authorizer for permission, fetches the selected payment commands and hands them to the send
 * controller. Any step that returns a status other than Success ends the run with that status, so
 * each later step runs only after the earlier ones succeed. Accounting-package permission
 * exceptions get a description and are rethrown. HTTP and VpApi errors are first wrapped, logged
 * and reported to telemetry, then rethrown.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Client.Integration.Telemetry;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Payments.Authorizer;
using Melvivex.Shadow.Client.Payments.Controllers.PaymentCommands;
using Melvivex.Shadow.Client.Payments.Properties;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions;
using RalveVio.Core.CodeContracts;

using Melvivex.Shadow.Client.Integration.ViewModels;
using RalveVio.Core.Log;
using RalveVio.Core.VpAuth;
using log4net;

namespace Melvivex.Shadow.Client.Payments.Controllers
{
    public class PaymentCommandsController : IWorkflowController
    {
        readonly ILog _log;
        readonly IWorkflowRenderer _workflowRenderer;
        readonly ISendPaymentCommandsController _sendPaymentCommandsController;
        readonly IGetSelectedPaymentCommandsController _getSelectedPaymentCommandsController;
        readonly IPaymentCommandAuthorizer _paymentCommandAuthorizer;
        public PaymentCommandsController(IWorkflowRenderer workflowRenderer,
                                        ILogManager logManager,
                                        ISendPaymentCommandsController sendPaymentCommandsController,
                                        IGetSelectedPaymentCommandsController getSelectedPaymentCommandsController,
                                        IPaymentCommandAuthorizer paymentCommandAuthorizer)
        {
            // Only logManager is checked here, because it is dereferenced in this constructor to
            // create the logger; the other dependencies are stored as given.
            logManager.RequireNotNull("logManager");
            _workflowRenderer = workflowRenderer;
            _sendPaymentCommandsController = sendPaymentCommandsController;
            _getSelectedPaymentCommandsController = getSelectedPaymentCommandsController;
            _paymentCommandAuthorizer = paymentCommandAuthorizer;
            _log = logManager.GetLogger(GetType());
        }

        public async Task<WorkflowStatus> RunAsync()
        {
            try
            {
                _workflowRenderer.HeaderTitle = Resources.WorkflowHeader;
                _workflowRenderer.Initialize();

                // A failed or cancelled authorization status is passed straight back to the
                // caller, and nothing is fetched or sent.
                var author = await _paymentCommandAuthorizer.AuthorizeAsync();
                if (author != WorkflowStatus.Success)
                {
                    return author;
                }

                var paymentResult = await _getSelectedPaymentCommandsController.GetSelectedPaymentCommands();
                if (paymentResult.Status != WorkflowStatus.Success)
                {
                    return paymentResult.Status;
                }

                // An empty selection counts as a finished run, so the send controller is never
                // called with zero commands.
                if (!paymentResult.Result.Any())
                {
                    return WorkflowStatus.Success;
                }

                return await _sendPaymentCommandsController.SendPaymentCommandsAsync(paymentResult.Result);
            }
            catch (AccountingPackagePermissionsException ex)
            {
                // This catch comes before the general one, so permission exceptions are not
                // wrapped or logged here; the bare throw keeps their stack trace.
                ex.OperationDescription = Resources.FailedAccountingPackageAuthorizationDescription;
                throw;
            }
            catch (Exception e)
            {
                // Only these two exception types are wrapped and reported; the wrapper is used
                // just for logging and telemetry.
                if (e is HttpRequestException || e is VpApiErrorException)
                {
                    var melvivexPlatformException = new PostPaymentsMelvivexPlatformException(e.Message, e);
                    _log.Error(string.Format("Exception while marking payments as sent in Melvivex: {0}", melvivexPlatformException));
                    ((Exception)melvivexPlatformException).LogException(TelemetrySyncDirection.Up);
                }
                // The original exception e is rethrown in every case, not the wrapper.
                throw;
            }
        }
    }
}
