using System;
using System.Collections.Generic;
using System.Linq;

namespace Melvivex.Shadow.Domain.Sync.Extensions
{
    public static class PaymentReceiptExtensions
    {
        /// <summary>
        /// The earliest invoice date on the receipts' remittance lines; today when no line carries
        /// one.
        /// </summary>
        public static DateTime OldestRemittanceDate(this IEnumerable<PaymentReceipt> receipts)
        {
            return receipts
                .SelectMany(receipt => receipt.Remittance ?? new PaymentReceiptRemittance[0])
                .Select(remittance => remittance.InvoiceDate)
                .Min() ?? DateTime.Today;
        }
    }
}
