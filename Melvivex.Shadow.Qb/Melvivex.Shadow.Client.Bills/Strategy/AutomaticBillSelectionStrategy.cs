/*
 * Picks which bills an automatic sync sends to QuickBooks without any user choice. It first marks
 * each bill as excluded or not against the current exclusion list. It then keeps only bills that
 * are neither excluded nor from an excluded trading partner, and cancels the sync with an
 * exception when none remain.
 */
using System.Linq;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Extensions;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Core.Extensions;

namespace Melvivex.Shadow.Client.Bills.Strategy
{
    public class AutomaticBillSelectionStrategy : IBillsSelectionStrategy
    {
        private readonly IDocumentExclusionService _documentExclusionService;

        public AutomaticBillSelectionStrategy(IDocumentExclusionService documentExclusionService)
        {
            _documentExclusionService = documentExclusionService;
        }

        public Task<WorkflowResult<Bill[]>> GetSelectedDocuments(Bill[] availableDocuments, PackageItem[] items, GlAccount[] accounts)
        {
            // Must run before the filter below, which reads the IsExcluded flags this call writes
            // onto the caller's own bill objects.
            SetDocumentsExclusionStatus(availableDocuments);

            var selectableDocuments = availableDocuments
                                        .Where(x => !x.IsExcluded && !x.IsTradingPartnerExcluded)
                                        .ToArray();

            // An empty input array also ends up here, so it cancels the automatic sync instead of
            // returning an empty success.
            if (selectableDocuments == null || !selectableDocuments.Any())
                throw new AutoSyncCancellationException("No bills available to sync to QuickBooks");

            // The result is already computed; Task.Run only wraps it in a task.
            return Task.Run(() => new WorkflowResult<Bill[]>(WorkflowStatus.Success, selectableDocuments));
        }

        private void SetDocumentsExclusionStatus(Bill[] availableDocuments)
        {
            var excludedDocuments = _documentExclusionService.GetExcludedDocuments();

            availableDocuments.ForEach(x => x.IsExcluded = x.IsDocumentInExclusionList(excludedDocuments));
        }
    }
}
