/*
 * Builds the payables workflow activity view models used for sync, one per sync type, each
 * wrapping a sync activity made from its controller with a direction, icon text and initial
 * selected state. In advanced mode, the responsibility settings yield five activities; otherwise
 * only the payment commands activity is returned. Each activity gets a callback that flips its
 * entry in the settings' payable workflow selections and then saves the settings, so a choice made
 * through one view model is stored in the shared settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Client.Bills.Controllers;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Payments.Controllers;
using Melvivex.Shadow.Client.Payments.Controllers.PaymentHistoryUp;
using Melvivex.Shadow.Domain;
using Melvivex.Shadow.Properties;
using RalveVio.Core.CodeContracts;
using Enums = Melvivex.Shadow.Client.Common.Enums;


namespace Melvivex.Shadow.Factories
{
    public class PayablesWorkflowActivityViewModelFactory : IPayablesWorkflowActivityViewModelFactory
    {
        private readonly IResponsibilitySettings _responsibilitySettings;
        private readonly ISyncActivityFactory _syncActivityFactory;
        private readonly IBillsDownController _billsDownController;
        private readonly PaymentsDownController _paymentsDownController;
        private readonly BillsUpController _billsUpController;
        private readonly IPermissionValidator _permissionValidator;
        private readonly PaymentCommandsController _paymentCommandsController;
        private readonly SendPaymentHistoryUpController _sendPaymentHistoryUpController;
        private const Enums.ActivityType PayablesActivityType = Enums.ActivityType.Payables;
        /// <summary>
        /// Read from the settings once, in the constructor, and used only for each activity's
        /// initial selected state; the toggle callback reads the list from the settings property
        /// again on every call.
        /// </summary>
        private readonly List<PayableWorkflowSelection> _payableWorkflowSelections;

        public PayablesWorkflowActivityViewModelFactory(IResponsibilitySettings responsibilitySettings,
            ISyncActivityFactory syncActivityFactory, IBillsDownController billsDownController,
            PaymentsDownController paymentsDownController, BillsUpController billsUpController,
            IPermissionValidator permissionValidator, PaymentCommandsController paymentCommandsController,
            SendPaymentHistoryUpController sendPaymentHistoryUpController)
        {
            // Only this dependency is checked, since the constructor reads its selections list
            // straight away; the controllers and the permission validator are stored as given.
            responsibilitySettings.RequireNotNull(nameof(responsibilitySettings));
            _responsibilitySettings = responsibilitySettings;
            _syncActivityFactory = syncActivityFactory;
            _billsDownController = billsDownController;
            _paymentsDownController = paymentsDownController;
            _billsUpController = billsUpController;
            _permissionValidator = permissionValidator;
            _paymentCommandsController = paymentCommandsController;
            _sendPaymentHistoryUpController = sendPaymentHistoryUpController;
            _payableWorkflowSelections = _responsibilitySettings.PayableWorkflowSelections;
        }

        /// <summary>
        /// New view models are built on every call, so each reflects the mode, selections and
        /// permission results at that moment. Advanced mode lists the two download activities
        /// first, then bills up, payment commands and payment histories up.
        /// </summary>
        public IEnumerable<WorkflowActivityViewModel> Make()
        {
            if (_responsibilitySettings.AdvancedModeEnabled)
            {
                return new[]
                {
                    BillsDown(),
                    PaymentsDown(),
                    BillsUp(),
                    PaymentCommands(),
                    PaymentHistoriesUp()
                };
            }
            else
            {
                return new[]
                {
                    PaymentCommands()
                };
            }
        }

        private WorkflowActivityViewModel BillsDown()
        {
            // The two download activities pass a literal true in the argument position where the
            // upload and command activities pass a permission check result.
            return new WorkflowActivityViewModel(_syncActivityFactory.Make(_billsDownController, PayablesActivityType, Domain.Sync.SyncType.BillsDown),
                  () => TogglePayableSelectionChanged(PayableWorkflowSelection.BillsDown),
                  SyncDirection.ToPackage,
                  Resources.BillsDownIconText, Domain.Sync.SyncType.BillsDown, true, _payableWorkflowSelections.Any(s => s == PayableWorkflowSelection.BillsDown), _responsibilitySettings, true);
        }
        private WorkflowActivityViewModel PaymentsDown()
        {
            return new WorkflowActivityViewModel(_syncActivityFactory.Make(_paymentsDownController, PayablesActivityType, Domain.Sync.SyncType.PaymentsDown),
                () => TogglePayableSelectionChanged(PayableWorkflowSelection.PaymentsDown),
                SyncDirection.ToPackage, Resources.PaymentsDownIconText, Domain.Sync.SyncType.PaymentsDown, true, _payableWorkflowSelections.Any(s => s == PayableWorkflowSelection.PaymentsDown),
                _responsibilitySettings, true);
        }

        private WorkflowActivityViewModel BillsUp()
        {
            // The permission check here covers ApproveBills, ModifyBills and ManageContacts, and
            // the icon text is picked by the mode flag.
            return new WorkflowActivityViewModel(_syncActivityFactory.Make(_billsUpController, PayablesActivityType, Domain.Sync.SyncType.BillsUp),
                () => TogglePayableSelectionChanged(PayableWorkflowSelection.BillsUp),
                SyncDirection.ToMelvivex,
                _responsibilitySettings.AdvancedModeEnabled ? Resources.AdvancedModeBillsUpIconText : Resources.BasicModeBillsUpIconText, Domain.Sync.SyncType.BillsUp, _permissionValidator.UserIsAuthorized("ApproveBills", "ModifyBills", "ManageContacts"),
                _payableWorkflowSelections.Any(s => s == PayableWorkflowSelection.BillsUp),
                _responsibilitySettings, true);
        }
       
        private WorkflowActivityViewModel PaymentCommands() 
        {
            // This is the one activity built in both modes, so the mode flag picks between the
            // advanced and basic icon texts. Its selection entry is GetPaymentCommands.
            return new WorkflowActivityViewModel(_syncActivityFactory.Make(_paymentCommandsController, PayablesActivityType, Domain.Sync.SyncType.PaymentCommands),
                () => TogglePayableSelectionChanged(PayableWorkflowSelection.GetPaymentCommands),
                SyncDirection.ToMelvivex,
                _responsibilitySettings.AdvancedModeEnabled ? Resources.AdvancedModeSendPaymentsIconText : Resources.BasicModeSendPaymentsIconText, Domain.Sync.SyncType.PaymentCommands, _permissionValidator.UserIsAuthorized("CreateCheck", "ManageContacts"),
                _payableWorkflowSelections.Any(s => s == PayableWorkflowSelection.GetPaymentCommands),
                _responsibilitySettings, true);
        }

        private WorkflowActivityViewModel PaymentHistoriesUp()
        {
            // Selected state and toggling use the UpdateActivity selection entry. The permission
            // check names the same rights as payment commands.
            return new WorkflowActivityViewModel(_syncActivityFactory.Make(_sendPaymentHistoryUpController, PayablesActivityType, Domain.Sync.SyncType.PaymentHistoriesUp),
                () => TogglePayableSelectionChanged(PayableWorkflowSelection.UpdateActivity),
                SyncDirection.ToMelvivex, Resources.PaymentHistoriesUpIconText, Domain.Sync.SyncType.PaymentHistoriesUp, _permissionValidator.UserIsAuthorized("CreateCheck", "ManageContacts"),
                _payableWorkflowSelections.Any(s => s == PayableWorkflowSelection.UpdateActivity),
                _responsibilitySettings, true);
        }

        /// <summary>
        /// Flips one selection's membership in the settings list. For example, with the list
        /// holding only BillsDown, toggling BillsDown empties it and toggling again adds it back;
        /// both calls end by saving.
        /// </summary>
        protected void TogglePayableSelectionChanged(PayableWorkflowSelection workflowSelection)
        {
            (_responsibilitySettings.PayableWorkflowSelections.Any(s => s == workflowSelection)
                ? (Action<PayableWorkflowSelection>)(s => _responsibilitySettings.PayableWorkflowSelections.Remove(s))
                : _responsibilitySettings.PayableWorkflowSelections.Add)(workflowSelection);
            // Saving after each toggle persists the change as soon as the user makes it.
            _responsibilitySettings.Save();
        }
    }
}
