/*
 * Adds an invoice-downloaded event to the generic invoice provider contract.
 */
using System;

namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IMelvivexInvoiceProvider : IEntitiesProvider<Invoice>
    {
        event EventHandler<InvoiceDownloadedEventArgs> InvoiceDownloaded;
    }
}
