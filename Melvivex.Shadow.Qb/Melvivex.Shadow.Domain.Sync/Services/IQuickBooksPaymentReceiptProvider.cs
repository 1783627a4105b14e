/*
 * Declares a two-step receipt read: first headers after a date for the given customers, then
 * details for the chosen headers.
 */
using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IQuickBooksPaymentReceiptProvider
    {
        IEnumerable<PaymentReceiptHeader> GetReceivedPaymentHeadersAfter(DateTime dateTime, Customer[] customers);
        PaymentReceipt[] GetPaymentReceiptDetails(PaymentReceiptHeader[] receiptHeaders, Customer[] customers);
        /// <summary>
        /// Reports lock state as a bool and returns a message string through the out parameter,
        /// which C# requires to be assigned before the method returns.
        /// </summary>
        bool IsPaymentReceiptLocked(PaymentReceiptHeader receiptHeader, out string message);
    }
}
