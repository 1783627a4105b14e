using System;
using System.Collections.Generic;
using System.Linq;

namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IMelvivexPaymentReceiptProvider
    {
        /// <summary>
        /// Returns the headers of all Melvivex payment receipts for the provided customers from after the provided DateTime.
        /// </summary>
        IEnumerable<PaymentReceiptHeader> GetReceivedPaymentsAfter(DateTime dateTime, Customer[] customers);
        /// <summary>
        /// Loads one full receipt for a header returned by GetReceivedPaymentsAfter.
        /// </summary>
        PaymentReceipt GetPaymentReceipt(PaymentReceiptHeader paymentReceiptHeader);
    }
}
