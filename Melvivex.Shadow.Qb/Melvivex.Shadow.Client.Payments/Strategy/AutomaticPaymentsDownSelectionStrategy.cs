/*
 * Chooses which payments go to QuickBooks. It refreshes each payment's IsExcluded flag from the
 * exclusion service. It keeps payments where neither IsExcluded nor IsTradingPartnerExcluded is
 * set. If none are left, it cancels by throwing. Otherwise it gives each kept payment the default
 * debit GL account and validates them with alerts before returning them as Passed.
 */
using System.Linq;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.Strategy;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Extensions;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Sync.Validators.Payments;

namespace Melvivex.Shadow.Client.Payments.Strategy
{
    public class AutomaticPaymentsDownSelectionStrategy: IPaymentsDownSelectionStrategy
    {
        private readonly IGlAccountProvider _glAccountProvider;
        private readonly PaymentDownValidator _validator;
        private readonly IDocumentExclusionService _documentExclusionService;

        public AutomaticPaymentsDownSelectionStrategy(IGlAccountProvider glAccountProvider, PaymentDownValidator validator, IDocumentExclusionService documentExclusionService)
        {
            _glAccountProvider = glAccountProvider;
            _validator = validator;
            _documentExclusionService = documentExclusionService;
        }

        public Task<WorkflowResult<Payment[]>> GetSelectedDocuments(Payment[] availableDocuments)
        {
            SetDocumentsExclusionStatus(availableDocuments);

            // IsExcluded was just overwritten, so any earlier value has no effect.
            // IsTradingPartnerExcluded is used as the caller set it.
            Payment[] documentsToSelect = availableDocuments?
                .Where(x => x.IsExcluded == false && x.IsTradingPartnerExcluded == false)
                .ToArray();

            // A null or empty selection stops the auto sync with an exception instead of returning
            // a failed WorkflowResult.
            if (documentsToSelect == null || !documentsToSelect.Any()) throw new AutoSyncCancellationException("No payments available to sync to QuickBooks");

            // The GL account is set before validation, so the validator sees it. Only selected
            // payments receive it.
            SetPaymentsToDefaultDebitAccont(documentsToSelect);
            documentsToSelect.ValidateEntityWithAlerts(_validator);

            return Task.Run(() => new WorkflowResult<Payment[]>(WorkflowStatus.Passed, documentsToSelect));
        }

        private void SetDocumentsExclusionStatus(Payment[] availableDocuments)
        {
            var excludedDocuments = _documentExclusionService.GetExcludedDocuments();
            availableDocuments.ForEach(x => x.IsExcluded = x.IsDocumentInExclusionList(excludedDocuments));
        }

        private void SetPaymentsToDefaultDebitAccont(Payment[] documentsToSelect)
        {
            GlAccount defaultDebitAccount = _glAccountProvider.GetDefaultDebitAccount();
            // Every selected payment is given the same GlAccount instance from a single provider
            // call.
            documentsToSelect.ForEach(x => x.GlAccount = defaultDebitAccount);
        }
    }
}
