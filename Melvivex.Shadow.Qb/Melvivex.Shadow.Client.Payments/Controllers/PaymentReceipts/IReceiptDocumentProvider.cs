/*
 * Takes a mutable List of receipts and returns void, so any result must show up through that list
 * or its items.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentReceipts
{
    public interface IReceiptDocumentProvider
    {
        void FindDocumentsForReceipts(List<PaymentReceipt> receipts);
    }
}
