using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Dynamics.Processors.ImporterTypes
{
    /// <summary>
    /// One customer payment built from the staged lines that share its reference number, posted to
    /// GP as a cash receipt (taRMCashReceiptInsert) and applied to the invoices it remits.
    /// </summary>
    public class InProcessPaymentFromCustomer
    {
        public int SyncRequestId { get; set; }

        public string CustomerRefId { get; set; }

        public string BatchName { get; set; }

        public DateTime PaymentDate { get; set; }

        public string ReferenceNumber { get; set; }

        public string PaymentDocumentNumber { get; set; }

        public string BankAccountRefId { get; set; }

        public string BankAccountName { get; set; }

        public string PaymentMethodType { get; set; }

        public decimal PaymentAmount { get; set; }

        public string CurrencyCode { get; set; }

        public string Comment { get; set; }

        public List<ApplyToRemittanceItem> ApplyToRemittanceItems { get; set; }

        public class ApplyToRemittanceItem
        {
            public decimal PaidAmount { get; set; }

            public decimal DiscountAmount { get; set; }

            public string LinkedInvoiceRefId { get; set; }

            public string InvoiceNumber { get; set; }

            public string Memo { get; set; }
        }
    }
}
