/*
 * Chooses which payments an automatic sync sends. It first refreshes each payment's IsExcluded
 * flag from the exclusion service's current list. It then keeps the payments that are excluded
 * neither themselves nor through their trading partner, and cancels the run by throwing when none
 * remain.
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

namespace Melvivex.Shadow.Client.Payments.Strategy.AutoSync
{
    public class AutoSyncPaymentHistoriesSelectionStrategy : IPaymentHistorySelectionStrategy
    {
        private readonly IDocumentExclusionService _documentExclusionService;

        public AutoSyncPaymentHistoriesSelectionStrategy(IDocumentExclusionService documentExclusionService)
        {
            _documentExclusionService = documentExclusionService;
        }

        public Task<WorkflowResult<Payment[]>> GetSelectedDocuments(Payment[] availableDocuments)
        {
            // Runs before filtering so IsExcluded is overwritten from the current list on every
            // call, replacing any value set earlier.
            SetDocumentsExclusionStatus(availableDocuments);

            var documentsToSelect =
                availableDocuments?.Where(x => !x.IsExcluded && !x.IsTradingPartnerExcluded).ToArray();

            // A null input or an empty filtered set is not reported as a failed WorkflowResult;
            // the exception is how the automatic run is stopped.
            if (documentsToSelect == null || !documentsToSelect.Any())
            {
                throw new AutoSyncCancellationException("No payments available to sync to Melvivex");
            }

            return Task.Run(() => new WorkflowResult<Payment[]>(WorkflowStatus.Succeeded, documentsToSelect));
        }

        private void SetDocumentsExclusionStatus(Payment[] availableDocuments)
        {
            var excludedDocuments = _documentExclusionService.GetExcludedDocuments();

            availableDocuments.ForEach(
                x => x.IsExcluded = x.IsDocumentInExclusionList(excludedDocuments));
        }
    }
}
