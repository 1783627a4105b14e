/*
 * Builds the receipt selection view models for the down and up directions from shared services.
 * Each direction gets its own header, eligibility and empty-list texts. Each also gets the last
 * local sync time for its own sync type. Both read the maximum payment age from user settings when
 * the view model is created. Both receive a callback that writes a new maximum back into that same
 * settings object.
 */
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Payments.Properties;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.ViewModels.PaymentReceipts
{
    public class PaymentReceiptsViewModelFactory : IPaymentReceiptsViewModelFactory
    {
        private readonly IWorkflowManager _workflowManager;
        private readonly ILogManager _logManager;
        private readonly IDocumentExclusionService _documentExclusionService;
        private readonly IRecentSyncTimesService _recentSyncTimesService;
        private readonly IUserSettings _userSettings;

        public PaymentReceiptsViewModelFactory(IWorkflowManager workflowManager, ILogManager logManager, IDocumentExclusionService documentExclusionService, IRecentSyncTimesService recentSyncTimesService, IUserSettings userSettings)
        {
            _workflowManager = workflowManager;
            _logManager = logManager;
            _documentExclusionService = documentExclusionService;
            _recentSyncTimesService = recentSyncTimesService;
            _userSettings = userSettings;
        }

        /// <summary>
        /// Uses the last local sync time for ReceiptDown. The callback stores the new maximum age
        /// in the shared user settings and returns that same instance. The change therefore also
        /// affects the up direction, payments and any later view model built from those settings.
        /// </summary>
        public PaymentReceiptsSelectionViewModel PaymentReceiptsDownSelection(PaymentReceipt[] available)
        {
            return new PaymentReceiptsSelectionViewModel(available, Resources.PaymentReceiptDownSelectionHeader, Resources.PaymentReceiptDownSelectionButtonText, Resources.ReceiptsDownEligibilityText, _workflowManager, _logManager, _userSettings.MaxPaymentAgeDays, _recentSyncTimesService.GetLastLocalSyncTimeForType(SyncType.ReceiptDown), i =>
                {
                    _userSettings.MaxPaymentAgeDays = i;
                    return _userSettings;
                }, _documentExclusionService, Resources.PaymentReceiptsDownNoDocumentsText, _userSettings);
        }

        /// <summary>
        /// Mirrors the down selection but uses the ReceiptUp sync time and the up texts. The button
        /// text resource is the same one the down selection uses.
        /// </summary>
        public PaymentReceiptsSelectionViewModel PaymentReceiptsUpSelection(PaymentReceipt[] available)
        {
            return new PaymentReceiptsSelectionViewModel(available, Resources.PaymentReceiptUpSelectionHeader, Resources.PaymentReceiptDownSelectionButtonText, Resources.ReceiptsUpEligibilityText, _workflowManager, _logManager, _userSettings.MaxPaymentAgeDays, _recentSyncTimesService.GetLastLocalSyncTimeForType(SyncType.ReceiptUp), s =>
                {
                    _userSettings.MaxPaymentAgeDays = s;
                    return _userSettings;
                }, _documentExclusionService, Resources.PaymentReceiptsUpNoDocumentsText, _userSettings);
        }
    }
}
