/*
 * The automatic payment receipt results strategy for receipts coming down. It adds only the
 * "QuickBooks" destination name and the down-results interface, and leaves the rest to the shared
 * base strategy.
 */
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.Client.Payments.Strategy
{
    public class AutomaticPaymentReceiptDownResultsStrategy : AutomaticPaymentReceiptResultsStrategy, IPaymentReceiptsDownResultsPresentationStrategy
    {
        public AutomaticPaymentReceiptDownResultsStrategy(IMessenger messenger, IResultExporter resultExporter, IDocumentExclusionService documentExclusionService)
            : base(messenger, resultExporter, documentExclusionService)
        {
        }

        /// <summary>
        /// The destination name the shared base strategy uses when presenting receipts written to
        /// QuickBooks.
        /// </summary>
        protected override string Destination
        {
            get { return "QuickBooks"; }
        }
    }
}
