/*
 * Payment command with payee, amount, check, bank and address details and a list of paid bills,
 * plus the address and remittance item types it uses. TransportVendorPayment.FromPaymentCommand
 * turns a command into a vendor payment.
 */
using System;
using System.Collections.Generic;

namespace DORSANO.Sync.Contracts
{
    public class TransportPaymentCommand : TransportEntryBase
    {
        public string AccountingPackageSellerKey { get; set; }

        public string VendorCompanyName { get; set; }

        public bool ForcePaperCheck { get; set; }

        public string PayToTheOrderOf { get; set; }

        public DateTime? CheckDate { get; set; }

        public decimal Amount { get; set; }

        public string CurrencyCode { get; set; }

        public string CheckNumber { get; set; }

        public string MemoLine1 { get; set; }

        public string MemoLine2 { get; set; }

        public string RoutingNumber { get; set; }

        public string AccountNumber { get; set; }

        public TransportPaymentCommandAddress Address { get; set; }

        public string EmailAddress { get; set; }

        /// <summary>
        /// Null until assigned; FromPaymentCommand calls ToList on it, so a null list throws
        /// ArgumentNullException there.
        /// </summary>
        public List<TransportPayableRemittanceItem> RemittanceItems { get; set; }
    }

    /// <summary>
    /// Has two address lines, where TransportAddress has four.
    /// </summary>
    public class TransportPaymentCommandAddress
    {
        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public string City { get; set; }

        public string StateProvince { get; set; }

        public string PostalCode { get; set; }

        public string Country { get; set; }
    }

    /// <summary>
    /// One bill paid by a command or a vendor payment. InvoiceDate is required and GrossAmount is
    /// optional. PaidAmount, GrossAmount and DiscountAmount are stored separately, with no relation
    /// between them enforced here.
    /// </summary>
    public class TransportPayableRemittanceItem
    {
        public string AccountingPackageBillKey { get; set; }

        [HashIgnore]
        public Guid? MelvivexPayableId { get; set; }

        public string InvoiceNumber { get; set; }

        public DateTime InvoiceDate { get; set; }

        public decimal PaidAmount { get; set; }

        public decimal? GrossAmount { get; set; }

        public string AccountingPackageDiscountAccountKey { get; set; }

        public decimal DiscountAmount { get; set; }

        public string Memo { get; set; }
    }
}
