/*
 * One receivable settled by a customer payment; unlike the payable item it has no gross amount,
 * memo or MelvivexPayableId.
 */
using System;

namespace DORSANO.Sync.Contracts
{
    public class TransportReceivableRemittanceItem
    {
        public string AccountingPackageReceivableKey { get; set; }

        public string InvoiceNumber { get; set; }

        public DateTime InvoiceDate { get; set; }

        public decimal PaidAmount { get; set; }

        public string AccountingPackageDiscountAccountKey { get; set; }

        public decimal DiscountAmount { get; set; }
    }
}
