/*
 * Fee payment of PaidAmount involving a payor account and a fees account, both given by package
 * id. Payee holds a whole TransportVendor object, and IsRefund is a plain flag that is false by
 * default.
 */
using System;

namespace DORSANO.Sync.Contracts.QuickBooks
{
    public class TransportFeePayment : TransportEntryBase
    {
        public string PayorAccountAccountingPackageId { get; set; }

        public string FeesAccountAccountingPackageId { get; set; }

        [HashIgnore]
        public TransportVendor Payee { get; set; }

        public decimal PaidAmount { get; set; }

        public DateTime? CheckDate { get; set; }

        public string CheckNo { get; set; }

        public string Memo { get; set; }

        public bool IsRefund { get; set; }

        public TransportFeePayment()
        {
        }
    }
}
