/*
 * Event data holding a total invoice count and an invoice's ordinal.
 */
using System;

namespace Melvivex.Shadow.Domain.Sync
{
    public class InvoiceDownloadedEventArgs : EventArgs
    {
        public int InvoiceCount { get; set; }

        public int InvoiceOrdinal { get; set; }
    }
}
