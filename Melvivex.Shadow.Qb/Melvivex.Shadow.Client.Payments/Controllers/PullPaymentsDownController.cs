/*
 * Writes the selected Melvivex payments into QuickBooks one at a time and reports an outcome for
 * each. PullPaymentsDown runs the whole batch inside the context returned by the workflow
 * manager's GetCancellationDisabledContext. It publishes a progress view before each payment and
 * sends valid payments to the QuickBooks payment persister. Validation failures and persister
 * exceptions become Error entries. When the method returns, the batch status is Completed, and
 * failures show only in the individual PaymentDownResult items, which keep the input order.
 */
using System;
using System.Collections.Generic;
using Melvivex.Shadow.Client.Common.Extensions;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Client.Integration.Telemetry;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Client.Payments.Domain;
using Melvivex.Shadow.Client.Payments.Properties;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.Controllers
{
	public class PullPaymentsDownController : IPullPaymentsDownController
	{
		#region Private Members
		private readonly IQuickBooksPaymentPersister _quickBooksPaymentPersister;
		private readonly IWorkflowRenderer _workflowRenderer;
		private readonly IWorkflowManager _workflowManager;
		private readonly log4net.ILog _log;
		#endregion

		#region Constructors
		public PullPaymentsDownController(IQuickBooksPaymentPersister quickBooksPaymentPersister, ILogManager logManager, IWorkflowRenderer workflowRenderer, IWorkflowManager workflowManager)
		{
			logManager.RequireNotNull("logManager");

			_quickBooksPaymentPersister = quickBooksPaymentPersister;
			_workflowRenderer = workflowRenderer;
			_workflowManager = workflowManager;
			_log = logManager.GetLogger(GetType());
		}
		#endregion

		public WorkflowResult<IEnumerable<PaymentDownResult>> PullPaymentsDown(Payment[] selectedPayments)
		{
			selectedPayments.RequireNotNull("selectedPayments");
            // The context is disposed when the using block ends, including through the return
            // inside it, so it spans every payment in the batch.
            using (_workflowManager.GetCancellationDisabledContext())
            {
                var paymentsResults = new List<PaymentDownResult>();
                for (var i = 0; i < selectedPayments.Length; i++)
                {
                    var vpPayment = selectedPayments[i];
                    // Progress is one-based: with three payments the view is published as 1 of 3,
                    // 2 of 3, then 3 of 3. An empty array publishes nothing and yields an empty
                    // result list.
                    _workflowRenderer.PublishLoadingView(CommunicatingSystem.None, Resources.ReceivingPaymentHistoryProgress, i + 1, selectedPayments.Length);
                    var paymentResults = new PaymentDownResult { PaymentStatus = ReceiveStatus.Success };
                    // Payments that fail IsValid never reach the persister, and their AlertMessage
                    // becomes the status message instead.
                    if (vpPayment.IsValid)
                    {
                        try
                        {
                            _quickBooksPaymentPersister.PersistPayment(vpPayment);
                            paymentResults.PaymentStatus = ReceiveStatus.Success;
                        }
                        catch (Exception exception)
                        {
                            // A persister exception is logged, sent to telemetry with the payment
                            // and the Down direction, and recorded as Error with a user-friendly
                            // message, so one failing payment does not stop the rest of the batch.
                            _log.Error(string.Format("Exception thrown while pulling payment down: {0}", exception));
                            exception.LogException(vpPayment, TelemetrySyncDirection.Down);
                            paymentResults.PaymentStatus = ReceiveStatus.Error;
                            paymentResults.PaymentStatusMessage = exception.GetUserFriendlyErrorMessage();
                        }

                    }
                    else
                    {
                        //-- Failed validation
                        paymentResults.PaymentStatus = ReceiveStatus.Error;
                        paymentResults.PaymentStatusMessage = vpPayment.AlertMessage;
                    }
                    // The source payment is attached to every result, whatever its status, so
                    // callers can match each outcome back to its payment.
                    paymentResults.MelvivexPayment = vpPayment;
                    paymentsResults.Add(paymentResults);
                }

                return new WorkflowResult<IEnumerable<PaymentDownResult>>(WorkflowStatus.Completed, paymentsResults);
			}
		}
	}
}
