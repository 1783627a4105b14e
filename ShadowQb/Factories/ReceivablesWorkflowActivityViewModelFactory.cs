/*
 * Builds the receivables sync activities shown in the workflow and keeps the user's chosen set of
 * them saved in the responsibility settings. Make picks which activities to build from the
 * advanced-mode flag. Each builder pairs a sync activity from the sync activity factory and one
 * controller with a direction, icon text, sync type, permission result and initial selected state.
 * Each builder also gets a callback that calls ToggleReceivableSelectionChanged, which adds or
 * removes one selection and saves the settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Client.Common.Enums;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Invoices.Controllers;
using Melvivex.Shadow.Client.Payments.Controllers.PaymentReceipts;
using Melvivex.Shadow.Domain;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Properties;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Factories
{
    public class ReceivablesWorkflowActivityViewModelFactory : IReceivablesWorkflowActivityViewModelFactory
    {
        private readonly ISyncActivityFactory _syncActivityFactory;
        private readonly PullDownInvoicesController _invoicesDownController;
        private readonly IResponsibilitySettings _responsibilitySettings;
        private readonly PaymentReceiptDownController _paymentReceiptDownController;
        private readonly SendInvoicesUpController _sendInvoicesUpController;
        private readonly IPermissionValidator _permissionValidator;
        private readonly PaymentReceiptUpController _paymentReceiptUpController;
        /// <summary>
        /// Every activity built here is created under this one activity type, so all four are
        /// grouped as receivables by the sync activity factory.
        /// </summary>
        private const ActivityType ReceivablesActivityType = ActivityType.Receivables;
        /// <summary>
        /// Read only to set each view model's initial selected state; the toggle reads the settings
        /// property afresh on each call.
        /// </summary>
        private readonly List<ReceivableWorkflowSelection> _receivableSelections;

        public ReceivablesWorkflowActivityViewModelFactory(ISyncActivityFactory syncActivityFactory, PullDownInvoicesController invoicesDownController, IResponsibilitySettings responsibilitySettings, PaymentReceiptDownController paymentReceiptDownController, SendInvoicesUpController sendInvoicesUpController, IPermissionValidator permissionValidator, PaymentReceiptUpController paymentReceiptUpController)
        {
            // Only this argument is checked here because the constructor reads its
            // ReceivableWorkflowSelections at once.
            responsibilitySettings.RequireNotNull("responsibilitySettings");
            _syncActivityFactory = syncActivityFactory;
            _invoicesDownController = invoicesDownController;
            _responsibilitySettings = responsibilitySettings;
            _paymentReceiptDownController = paymentReceiptDownController;
            _sendInvoicesUpController = sendInvoicesUpController;
            _permissionValidator = permissionValidator;
            _paymentReceiptUpController = paymentReceiptUpController;
            _receivableSelections = responsibilitySettings.ReceivableWorkflowSelections;
        }

        /// <summary>
        /// Returns a new array on each call, so every call builds fresh view models and reads the
        /// current permissions and selections again.
        /// </summary>
        public IEnumerable<WorkflowActivityViewModel> Make()
        {
            if (_responsibilitySettings.AdvancedModeEnabled)
            {
                // Advanced mode yields four activities in this order: both downloads first, then
                // both uploads, invoices before receipts in each pair.
                return new[] { InvoicesDown(), ReceiptsDown(), InvoicesUp(), ReceiptsUp() };
            }
            // Basic mode offers only the invoice upload.
            return new[] { InvoicesUp() };
        }

        private WorkflowActivityViewModel ReceiptsUp()
        {
            // Uploads receipts; whether it is permitted depends on the check for "CreateCheck" and
            // "ManageContacts", and it starts selected if ReceiptsUp is in the saved selections.
            return new WorkflowActivityViewModel(
               _syncActivityFactory.Make(_paymentReceiptUpController, ReceivablesActivityType, SyncType.UploadPaymentReceipts),
               () => ToggleReceivableSelectionChanged(ReceivableWorkflowSelection.ReceiptsUp), SyncDirection.ToMelvivex,
               Resources.PaymentReceiptsUpIconText, SyncType.UploadPaymentReceipts,
               _permissionValidator.UserIsAuthorized("CreateCheck", "ManageContacts"),
               _receivableSelections.Any(s => s == ReceivableWorkflowSelection.ReceiptsUp), _responsibilitySettings, true);
        }

        private WorkflowActivityViewModel InvoicesUp()
        {
            // Invoice upload is built in both modes, so its icon text follows the advanced-mode
            // flag; its permission check covers invoice changes, voiding and contacts.
            return new WorkflowActivityViewModel(
               _syncActivityFactory.Make(_sendInvoicesUpController, ReceivablesActivityType, SyncType.UploadInvoices),
               () => ToggleReceivableSelectionChanged(ReceivableWorkflowSelection.InvoicesUp), SyncDirection.ToMelvivex,
               _responsibilitySettings.AdvancedModeEnabled
                   ? Resources.AdvancedModeInvoicesUpIconText
                   : Resources.BasicModeInvoicesUpIconText, SyncType.UploadInvoices,
               _permissionValidator.UserIsAuthorized("ModifyInvoices", "VoidInvoices", "UnvoidInvoices", "ManageContacts"),
               _receivableSelections.Any(s => s == ReceivableWorkflowSelection.InvoicesUp), _responsibilitySettings, true);
        }

        private WorkflowActivityViewModel ReceiptsDown()
        {
            // Downloads pass true where uploads pass a permission result, so this activity needs
            // no permission check.
            return new WorkflowActivityViewModel(
                _syncActivityFactory.Make(_paymentReceiptDownController, ReceivablesActivityType, SyncType.DownloadPaymentReceipts),
                () => ToggleReceivableSelectionChanged(ReceivableWorkflowSelection.ReceiptsDown), SyncDirection.ToPackage, Resources.PaymentReceiptDownIconText,
                SyncType.DownloadPaymentReceipts, true,
                _receivableSelections.Any(s => s == ReceivableWorkflowSelection.ReceiptsDown), _responsibilitySettings, true);
        }

        private WorkflowActivityViewModel InvoicesDown()
        {
            return new WorkflowActivityViewModel(
               _syncActivityFactory.Make(_invoicesDownController, ReceivablesActivityType, SyncType.DownloadInvoices),
               () => ToggleReceivableSelectionChanged(ReceivableWorkflowSelection.InvoicesDown), SyncDirection.ToPackage,
               _responsibilitySettings.AdvancedModeEnabled
                   ? Resources.AdvancedModeInvoicesDownIconText
                   : Resources.BasicModeInvoicesDownIconText, SyncType.DownloadInvoices,
               true,
               _receivableSelections.Any(s => s == ReceivableWorkflowSelection.InvoicesDown), _responsibilitySettings, true);
        }

        /// <summary>
        /// Flips one selection in the saved settings; each view model's callback passes its own
        /// fixed selection value.
        /// </summary>
        protected void ToggleReceivableSelectionChanged(ReceivableWorkflowSelection workflowSelection)
        {
            // Presence decides the branch: with selections [InvoicesUp], toggling InvoicesUp
            // removes it, leaving [], and toggling it again adds it back.
            Action<ReceivableWorkflowSelection> toggle = _responsibilitySettings.ReceivableWorkflowSelections.Any(s => s == workflowSelection)
                ? (Action<ReceivableWorkflowSelection>)(s => _responsibilitySettings.ReceivableWorkflowSelections.Remove(s))
                : (s => _responsibilitySettings.ReceivableWorkflowSelections.Add(s));
            toggle(workflowSelection);
            // Saving after the change persists the new selection set.
            _responsibilitySettings.Save();
        }
    }
}
