/*
 * Holds services injected once and uses them to build the view model for choosing payments to
 * download. Each call passes the user's maximum payment age, the last local sync time for
 * PaymentsDown, and a callback that saves a new maximum age. The selection view model receives the
 * injected services as well, along with the accounts given to the call.
 */
using System.Timers;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Sync.Validators.Payments;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.ViewModels
{
    public class PaymentsViewModelFactory : IPaymentsViewModelFactory
    {
        private readonly IWorkflowManager _workflowManager;
        private readonly ILogManager _logManager;
        private readonly IDocumentExclusionService _documentExclusionService;
        private readonly IRecentSyncTimesService _recentSyncTimesService;
        private readonly PaymentDownValidator _paymentDownValidator;
        /// <summary>
        /// The same settings object is read for the current maximum age and changed by the callback
        /// built in PaymentsDownSelection.
        /// </summary>
        private readonly IUserSettings _userSettings;


        public PaymentsViewModelFactory(
            IWorkflowManager workflowManager,
            ILogManager logManager,
            IDocumentExclusionService documentExclusionService,
            IRecentSyncTimesService recentSyncTimesService,
            PaymentDownValidator paymentDownValidator,
            IUserSettings userSettings)
        {
            _workflowManager = workflowManager;
            _logManager = logManager;
            _documentExclusionService = documentExclusionService;
            _recentSyncTimesService = recentSyncTimesService;
            _paymentDownValidator = paymentDownValidator;
            _userSettings = userSettings;
        }

        /// <summary>
        /// The last sync time is looked up on each call, so a new view model sees the latest value.
        /// The callback writes the given day count into MaxPaymentAgeDays and returns the same
        /// settings object, so a later call starts from the saved age. For example, calling it with
        /// 30 makes the next selection open with 30 days.
        /// </summary>
        public IAsyncViewModel<PaymentDownViewModel[]> PaymentsDownSelection(Payment[] availablePayments, GlAccount[] glAccounts, CreditCardAccount[] creditCardAccounts)
        {
            return new SelectPaymentsDownViewModel(availablePayments, Properties.Resources.PaymentsDownSelectionHeaderText, Properties.Resources.PaymentsDownSelectionButtonText, _workflowManager, _logManager, 
                _userSettings.MaxPaymentAgeDays, _recentSyncTimesService.GetLastLocalSyncTimeForType(SyncType.PaymentsDown), s =>
                    {
                        _userSettings.MaxPaymentAgeDays = s;
                        return _userSettings;
                    }, _documentExclusionService, glAccounts, creditCardAccounts, _userSettings, _paymentDownValidator);
        }
    }
}
