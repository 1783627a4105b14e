using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Dynamics.Processors.ImporterTypes
{
    /// <summary>
    /// One vendor check built from the staged payment history lines that share its check number,
    /// posted to GP as a manual check (taPMManualCheck) with its applied invoices.
    /// </summary>
    public class InProcessPaymentHistory
    {
        public int SyncRequestId { get; set; }

        public string VendorId { get; set; }

        public string CheckNumber { get; set; }

        public decimal CheckAmount { get; set; }

        public DateTime CheckDate { get; set; }

        public string BankAccountId { get; set; }

        public string Currency { get; set; }

        public string BatchName { get; set; }

        public string CheckVoucherNumber { get; set; }

        public string Comment { get; set; }

        public List<ApplyToLineItem> ApplyToLineItems { get; set; }

        public class ApplyToLineItem
        {
            public string DocumentNumber { get; set; }

            public short DocumentType { get; set; }

            public decimal Discount { get; set; }

            public decimal Amount { get; set; }

            public decimal Ten99Amount { get; set; }

            public string VoucherNumber { get; set; }
        }
    }
}
