/*
 * Declares listing payment receipts from a start date, fetching one receipt's details and
 * remittance lines by Guid, and sending a receivables payment that returns a response.
 */
using System;
using System.Collections.Generic;
using Melvivex.Api;
using Melvivex.Shadow.Domain.Vp.DataModel;

namespace Melvivex.Shadow.Domain.Vp.Services {
    public interface IPaymentReceiptService
    {
        IEnumerable<PaymentReceiptResource> GetPaymentReceipts(DateTime fromDate);
        PaymentReceiptResource GetPaymentReceiptDetails(Guid id);
        IEnumerable<RemittanceResource> GetPaymentReceiptRemittance(Guid id);
        ReceivablesPaymentResponse SendReceipt(ReceivablesPaymentModel receipt);
    }
}
