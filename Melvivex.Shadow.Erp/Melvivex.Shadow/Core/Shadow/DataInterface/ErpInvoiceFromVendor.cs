/*
 * Holds one invoice received from a vendor, with header, vendor, ship-to, remit-to, shipping and
 * amount details, plus a validity flag and a reason. It inherits from ErpDomainBase and has no
 * logic of its own: every property is a virtual get/set with no checks.
 */
using Melvivex.Shadow.Dynamics.Domain;
using System;

namespace Melvivex.Shadow.Core.Shadow.DataInterface
{
    public class ErpInvoiceFromVendor : ErpDomainBase
    {
        public virtual int Id { get; set; }
        /// <summary>
        /// Ties the invoice to the sync request it came with.
        /// </summary>
        public virtual int SyncRequestId { get; set; }
        public virtual string MelvivexId { get; set; }
        public virtual int PayableDocumentType { get; set; }
        /// <summary>
        /// The Derived fields store values filled in next to the vendor's own data; nothing here
        /// sets them.
        /// </summary>
        public virtual string DerivedRefId { get; set; }
        public virtual string VendorRefId { get; set; }
        public virtual string VendorCompanyName { get; set; }
        public virtual string DerivedDefaultAddressId { get; set; }
        public virtual string DerivedRemitToAddressId { get; set; }
        public virtual string DerivedTaxSchedule { get; set; }
        public virtual string InvoiceNumber { get; set; }
        /// <summary>
        /// InvoiceDate and DueDate are non-nullable, so they default to DateTime.MinValue if never
        /// set, while ShipDate and TaxDate can be null.
        /// </summary>
        public virtual DateTime InvoiceDate { get; set; }
        public virtual DateTime DueDate { get; set; }
        /// <summary>
        /// Nothing in this class sums the separate amount fields below into this total, so they can
        /// disagree.
        /// </summary>
        public virtual decimal TotalAmount { get; set; }
        public virtual string CurrencyCode { get; set; }
        /// <summary>
        /// Two currency codes are kept side by side; no mapping between them happens here.
        /// </summary>
        public virtual string ErpCurrencyCode { get; set; }
        public virtual string Description { get; set; }
        public virtual string Terms { get; set; }
        public virtual string PurchaseOrderNumber { get; set; }
        public virtual string SalesOrderNumber { get; set; }
        public virtual string ShipToAddressLine1 { get; set; }
        public virtual string ShipToAddressLine2 { get; set; }
        public virtual string ShipToAddressLine3 { get; set; }
        public virtual string ShipToAddressLine4 { get; set; }
        public virtual string ShipToAddressCity { get; set; }
        public virtual string ShipToAddressStateProvince { get; set; }
        public virtual string ShipToAddressPostalCode { get; set; }
        public virtual string ShipToAddressCountry { get; set; }
        public virtual string RemitToAddressContactName { get; set; }
        public virtual string RemitToContactPhoneNumber { get; set; }
        public virtual string ShippingMethod { get; set; }
        public virtual DateTime? ShipDate { get; set; }
        public virtual string FreeOnboardPoint { get; set; }
        public virtual string Salesperson { get; set; }
        public virtual string AccountNumber { get; set; }
        public virtual string Project { get; set; }
        public virtual string AdditionalNotes { get; set; }
        public virtual decimal Subtotal { get; set; }
        public virtual DateTime? TaxDate { get; set; }
        public virtual decimal TaxAmount { get; set; }
        public virtual decimal ShippingAmount { get; set; }
        public virtual decimal Charges { get; set; }
        public virtual decimal TradeDiscountAmount { get; set; }
        public virtual decimal PrepaidAmount { get; set; }
        /// <summary>
        /// Read IsValid together with ReasonInvalid; nothing here keeps the two consistent.
        /// </summary>
        public virtual bool IsValid { get; set; }
        public virtual string ReasonInvalid { get; set; }
        public virtual DateTime CreatedDate { get; set; }
    }
}
