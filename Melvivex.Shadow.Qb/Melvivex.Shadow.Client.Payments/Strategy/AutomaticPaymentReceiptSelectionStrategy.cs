/*
 * Picks which payment receipts an automatic sync will send. GetSelectedDocuments first refreshes
 * each receipt's IsExcluded flag from the exclusion service, then keeps receipts that are neither
 * excluded nor trading-partner excluded. If nothing is left, it cancels the sync with an exception
 * that names the subclass's Destination.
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

namespace Melvivex.Shadow.Client.Payments.Strategy
{
	public abstract class AutomaticPaymentReceiptSelectionStrategy
	{
		private readonly IDocumentExclusionService _documentExclusionService;

		protected AutomaticPaymentReceiptSelectionStrategy(IDocumentExclusionService documentExclusionService)
		{
			_documentExclusionService = documentExclusionService;
		}

		protected abstract string Destination { get; }

		public Task<WorkflowResult<PaymentReceipt[]>> GetSelectedDocuments(PaymentReceipt[] availableDocuments)
		{
			SetDocumentsExclusionStatus(availableDocuments);

			var documentsToSelect = availableDocuments?.Where(x => !x.IsExcluded && !x.IsTradingPartnerExcluded).ToArray();

			// A null input and an all-excluded input both end the sync here.
			if (documentsToSelect == null || !documentsToSelect.Any())
			{
				throw new AutoSyncCancellationException($"No receipts available to sync to {Destination}");
			}

			// The filtered array is returned already computed; only the wrapping in a
			// WorkflowResult runs on the task.
			return Task.Run(() => new WorkflowResult<PaymentReceipt[]>(WorkflowStatus.Continue, documentsToSelect));
		}

		private void SetDocumentsExclusionStatus(System.Collections.Generic.IEnumerable<PaymentReceipt> documents)
		{
			var excludedDocuments = _documentExclusionService.GetExcludedDocuments();

			// Overwrites any earlier IsExcluded value, so the flag always reflects the service's
			// current list.
			documents.ForEach(x => x.IsExcluded = x.IsDocumentInExclusionList(excludedDocuments));
		}
	}
}
