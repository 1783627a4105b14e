/*
 * Property bags that describe invoices as the list and detail routes return them, plus a request
 * to void bills in a batch. InvoiceResource is the flat list shape. InvoiceModel nests
 * InvoiceDetailsModel, which in turn nests the bill-to address and the line items. No class here
 * checks or computes anything, so amounts and balances are taken exactly as received.
 */
using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Vp.DataModel
{
    /// <summary>
    /// An invoice as the invoice lists return it.
    /// </summary>
    public class InvoiceResource
    {
        public Guid Id { get; set; }
        public string InvoiceNumber { get; set; }
        /// <summary>
        /// InvoiceModel carries the same id along with the company name.
        /// </summary>
        public Guid AddressBookId { get; set; }
        /// <summary>
        /// Both dates are nullable here but not in InvoiceModel, so code working on lists must
        /// handle an invoice that has no invoice date or no due date.
        /// </summary>
        public DateTime? InvoiceDate { get; set; }
        public DateTime? DueDate { get; set; }
        public decimal InvoiceAmount { get; set; }
        public decimal Balance { get; set; }
        public string Memo { get; set; }
        /// <summary>
        /// The status can be null. The display status sits one level down, in FlaggedValue.
        /// </summary>
        public InvoiceStatusResource Status { get; set; }
    }

    public class InvoiceStatusResource
    {
        public InvoiceDisplayStatus FlaggedValue { get; set; }
    }

    /// <summary>
    /// An invoice with its details, as the invoice details route returns it.
    /// </summary>
    public class InvoiceModel
    {
        public Guid InvoiceId { get; set; }
        public string InvoiceNumber { get; set; }
        public Guid AddressBookId { get; set; }
        public string AddressBookCompanyName { get; set; }
        /// <summary>
        /// These dates are not nullable, unlike the ones in InvoiceResource, so a missing value
        /// shows up as DateTime's default rather than as null.
        /// </summary>
        public DateTime InvoiceDate { get; set; }
        public DateTime DueDate { get; set; }
        public string Terms { get; set; }
        public decimal TotalAmount { get; set; }
        public decimal PaidAmount { get; set; }
        public decimal Balance { get; set; }
        public InvoiceDetailsModel Details { get; set; }
    }

    public class InvoiceDetailsModel
    {
        public InvoiceAddressModel BillToAddress { get; set; }
        public string Notes { get; set; }
        public IEnumerable<InvoiceLineItemModel> LineItems { get; set; }
        /// <summary>
        /// Each summary amount is nullable and stands apart from the line items. Nothing here adds
        /// up LineItems into Subtotal, or Subtotal plus the charges into a total.
        /// </summary>
        public decimal? Subtotal { get; set; }
        public decimal? TaxAmount { get; set; }
        public decimal? ShippingAmount { get; set; }
        public decimal? Charges { get; set; }
        public decimal? TradeDiscountAmount { get; set; }
        public decimal? PrepaidAmount { get; set; }
    }

    public class InvoiceAddressModel
    {
        public string CompanyName { get; set; }
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string Line3 { get; set; }
        public string Line4 { get; set; }
        public string City { get; set; }
        public string StateProvince { get; set; }
        public string PostalCode { get; set; }
    }

    /// <summary>
    /// TaxPercentage is a fraction, so 8.25 % is 0.0825.
    /// </summary>
    public class InvoiceLineItemModel
    {
        public string VendorItemNumber { get; set; }
        public string CustomerItemNumber { get; set; }
        public string Description { get; set; }
        public decimal Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        /// <summary>
        /// Either tax value can be missing, and nothing derives one from the other or from
        /// TotalAmount.
        /// </summary>
        public decimal? TaxAmount { get; set; }
        public decimal? TaxPercentage { get; set; }
        public decimal TotalAmount { get; set; }
    }

    /// <summary>
    /// Voids the listed bills, giving the reason.
    /// </summary>
    public class PayablesBatchVoidResource
    {
        /// <summary>
        /// Stores the caller's collection reference as it is, so later changes to that collection
        /// show up in Ids. Justification stays null until it is set.
        /// </summary>
        public PayablesBatchVoidResource(ICollection<Guid> ids)
        {
            Ids = ids;
        }

        public ICollection<Guid> Ids { get; set; }
        public string Justification { get; set; }
    }
}
