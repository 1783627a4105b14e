/*
 * Sets the QuickBooks destination name that the shared selection logic puts into its no-receipts
 * message; the selection rules are all inherited unchanged.
 */
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.Client.Payments.Strategy
{
	public class AutomaticPaymentReceiptDownSelectionStrategy : AutomaticPaymentReceiptSelectionStrategy, IPaymentReceiptDownSelectionStrategy
	{
		protected override string Destination => "QuickBooks";
		public AutomaticPaymentReceiptDownSelectionStrategy(IDocumentExclusionService documentExclusionService) : base(documentExclusionService)
		{
		}
	}
}
