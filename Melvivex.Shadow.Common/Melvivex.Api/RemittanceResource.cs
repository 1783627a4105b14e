/*
 * A remittance line for one invoice, marked payee or payor side, with invoice number, amount, date
 * and a remittable flag.
 */
namespace Melvivex.Api
{
    using System;

    public enum RemittanceType
    {
        Unspecified = 0,
        Payee = 1,
        Payor = 2,
    }

    public class RemittanceResource : RemittanceBase
    {
        public RemittanceType RemittanceType { get; set; }

        public string InvoiceNumber { get; set; }

        public decimal? InvoiceAmount { get; set; }

        public DateTime? InvoiceDate { get; set; }

        public bool? Remittable { get; set; }
    }
}
