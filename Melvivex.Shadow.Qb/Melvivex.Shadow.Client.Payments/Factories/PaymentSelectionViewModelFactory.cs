/*
 * Builds the payment selection view model for one batch of available payments. It passes in the
 * header and button text from resources, the shared services, the current
 * MaxPaymentCommandAgeDays, and the last local sync time recorded for SyncType.MakePayment. It
 * also passes a callback that lets the view model change the age limit.
 */
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Payments.ViewModels;
using Melvivex.Shadow.Domain.Qb;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.Factories
{
    public class PaymentSelectionViewModelFactory : IPaymentSelectionViewModelFactory
    {
        private readonly IWorkflowManager _workflowManager;
        private readonly ILogManager _logManager;
        private readonly PaymentSummaryFactory _paymentSummaryFactory;
        private readonly IDocumentExclusionService _documentExclusionService;
        private readonly IUserSettings _userSettings;
        private readonly IRecentSyncTimesService _recentSyncTimesService;

        public PaymentSelectionViewModelFactory(IWorkflowManager workflowManager, ILogManager logManager, PaymentSummaryFactory paymentSummaryFactory, IDocumentExclusionService documentExclusionService, IUserSettings userSettings, IRecentSyncTimesService recentSyncTimesService)
        {
            _workflowManager = workflowManager;
            _logManager = logManager;
            _paymentSummaryFactory = paymentSummaryFactory;
            _documentExclusionService = documentExclusionService;
            _userSettings = userSettings;
            _recentSyncTimesService = recentSyncTimesService;
        }

        /// <summary>
        /// Reads the age limit and last sync time at call time, so each view model starts from the
        /// settings as they are when it is created.
        /// </summary>
        public PaymentSelectionViewModel MakePaymentSelectionViewModel(Payment[] availablePayments)
        {
            return new PaymentSelectionViewModel(
                availablePayments,
                Properties.Resources.PaymentsUpHeaderText,
                Properties.Resources.PaymentsUpButtonText,
                _workflowManager,
                _logManager,
                _paymentSummaryFactory,
                _documentExclusionService,
                _userSettings,
                _userSettings.MaxPaymentCommandAgeDays,
                _recentSyncTimesService.GetLastLocalSyncTimeForType(SyncType.MakePayment),
                (s) =>
                {
                    // Writes the new age straight onto the shared IUserSettings instance, so every
                    // later reader sees it. It returns that same instance rather than a copy.
                    _userSettings.MaxPaymentCommandAgeDays = s;
                    return _userSettings;
                }
            );
        }
    }
}
