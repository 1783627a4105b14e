/*
 * Sets the Melvivex destination name that the shared selection logic puts into its no-receipts
 * message; the selection rules are all inherited unchanged.
 */
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.Client.Payments.Strategy
{
	public class AutomaticPaymentReceiptUpSelectionStrategy : AutomaticPaymentReceiptSelectionStrategy, IPaymentReceiptUpSelectionStrategy
	{
		protected override string Destination => "Melvivex";
		public AutomaticPaymentReceiptUpSelectionStrategy(IDocumentExclusionService documentExclusionService) : base(documentExclusionService)
		{
		}
	}
}
