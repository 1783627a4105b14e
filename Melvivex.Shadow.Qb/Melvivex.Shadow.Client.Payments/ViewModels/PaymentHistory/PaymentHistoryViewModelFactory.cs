/*
 * Keeps the workflow, logging, exclusion and user-settings services it is given and passes them to
 * each payment-history selection view model it builds. The header and button text come from the
 * payments resources, so callers only supply the payments.
 */
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Payments.Properties;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.ViewModels.PaymentHistory
{
    public class PaymentHistoryViewModelFactory : IPaymentHistoryViewModelFactory
    {
        private readonly IWorkflowManager _workflowManager;
        private readonly ILogManager _logManager;
        private readonly IDocumentExclusionService _documentExclusionService;
        private readonly IUserSettings _userSettings;

        public PaymentHistoryViewModelFactory(IWorkflowManager workflowManager, ILogManager logManager, IDocumentExclusionService documentExclusionService, IUserSettings userSettings)
        {
            _workflowManager = workflowManager;
            _logManager = logManager;
            _documentExclusionService = documentExclusionService;
            _userSettings = userSettings;
        }

        public SelectPaymentHistoriesUpViewModel MakePaymentHistoriesUpViewModel(Payment[] payments)
        {
            // Builds a new view model on every call, while the services are shared across all of
            // them.
            return new SelectPaymentHistoriesUpViewModel(payments, Resources.SelectPaymentHistoriesHeader, Resources.SelectPaymentHistoriesButtonText, _workflowManager, _logManager, _documentExclusionService, _userSettings);
        }
    }
}
