/*
 * Builds the list of payments to download for the given vendors and bank accounts, then returns
 * the subset chosen by a selection strategy. A loading view is published first. Inside the
 * workflow manager's RunAsync delegate, the available payments are fetched, validated with alerts
 * and counted into a telemetry message before being turned into an array. That array goes to the
 * selection strategy, whose WorkflowResult is returned as is, so the strategy decides the final
 * status and contents.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using FluentValidation;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Payments.Properties;
using Melvivex.Shadow.Client.Payments.Strategy;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Validators.Payments;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using log4net;

namespace Melvivex.Shadow.Client.Payments.Controllers
{
    public class SelectPaymentsDownController : ISelectPaymentsDownController
    {
        readonly PaymentDownValidator _paymentDownValidator;
        readonly IAvailablePaymentsDownController _availablePaymentsDownController;
        readonly IWorkflowRenderer _renderer;
        readonly IWorkflowManager _workflowManager;
        readonly IMessenger _messenger;
        readonly IPaymentsDownSelectionStrategy _selectionStrategy;
        readonly ILog _log;

        public SelectPaymentsDownController(PaymentDownValidator paymentDownValidator,
                                            IAvailablePaymentsDownController availablePaymentsDownController, 
                                            IWorkflowRenderer renderer,
                                            IWorkflowManager workflowManager, 
                                            ILogManager logManager, 
                                            IMessenger messenger,
                                            IPaymentsDownSelectionStrategy selectionStrategy)
        {
            // Only three of the seven dependencies are checked for null; the validator, workflow
            // manager, messenger and strategy are stored unchecked.
            availablePaymentsDownController.RequireNotNull("availablePaymentsDownController");
            renderer.RequireNotNull("renderer");
            logManager.RequireNotNull("logManager");

            // dependencies
            _paymentDownValidator = paymentDownValidator;
            _availablePaymentsDownController = availablePaymentsDownController;
            _renderer = renderer;
            _workflowManager = workflowManager;
            _messenger = messenger;
            _selectionStrategy = selectionStrategy;
            _log = logManager.GetLogger(GetType());
        }

        public async Task<WorkflowResult<Payment[]>> GetSelectedPaymentsAsync(Vendor[] vendors, BankAccount[] bankAccounts)
        {
            // Reading Length dereferences both arrays, so a null vendors or bankAccounts argument
            // throws here, before the loading view is shown.
            _log.InfoFormat("GetSelectedPaymentsAsync(vendors={0}, bankAccounts={1})", vendors.Length, bankAccounts.Length);

            _renderer.PublishLoadingView(CommunicatingSystem.Quickbooks, Resources.PaymentsDownLoading);
            var availablePayments = await _workflowManager.RunAsync(() =>
                        {
                            var availablePaymentsDown = _availablePaymentsDownController.GetAvailablePayments(vendors, bankAccounts);
                            availablePaymentsDown.ValidateEntityWithAlerts(_paymentDownValidator);
                            // The two counts are taken after validation and always add up to the
                            // total; for example, 10 payments with 3 invalid give Valid=7 and
                            // Invalid=3.
                            _messenger.Send(new SingleValueTelemetryMessage(new { Valid = availablePaymentsDown.Count(x => x.IsValid), Invalid = availablePaymentsDown.Count(x => !x.IsValid) })
                            {
                                ContextId = TelemetryContextProvider.ContextId,
                                Session = TelemetryContextProvider.TelemetrySession,
                                Name = "PaymentsDownAvailable"
                            });
                            // Invalid payments stay in the array, so the selection strategy
                            // receives every available payment, not only the valid ones.
                            return availablePaymentsDown.ToArray();
                        });

            return await _selectionStrategy.GetSelectedDocuments(availablePayments);
        }
    }
}
