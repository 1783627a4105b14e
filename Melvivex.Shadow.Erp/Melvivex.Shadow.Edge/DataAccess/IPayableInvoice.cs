/*
 * Describes one payable invoice as a flat get/set contract: vendor and document identity, dates
 * and amounts, three address blocks, invoice-level totals, one set of line-item fields and review
 * state. Header and line-item members sit on the same object, so one implementing instance carries
 * at most one line's detail next to its header. Every date and money member is a non-nullable
 * DateTime or decimal, so an unset value reads as DateTime.MinValue or 0 rather than null. Every
 * text member is a string and may be null.
 */
namespace Melvivex.Shadow.Edge.DataAccess
{
    using System;

    /// <summary>
    /// Public surface area area of the content of a IPayableInvoice that has been extracted from some Edge
    /// enabled accounting package and stored in the OUTBOUNDPAYABLEINVOICE.
    ///
    /// Requires to set OrgainzationId and other entity migration tracking data
    /// </summary>
    public interface IPayableInvoice
    {
        // anything as VPM requires
        int SyncLogId { get; set; }

        /// <summary>
        /// Declared as long, while SyncLog in this namespace keeps OrganizationId as int, so
        /// copying from a log to an invoice widens implicitly but the reverse needs an explicit
        /// cast.
        /// </summary>
        long OrganizationId { get; set; }

        string VendorRefId { get; set; }

        string VendorCompanyName { get; set; }

        string InvoiceNumber { get; set; }

        /// <summary>
        /// InvoiceDate and DueDate are value types, so code that must detect a missing date has to
        /// compare against default(DateTime), which is DateTime.MinValue.
        /// </summary>
        DateTime InvoiceDate { get; set; }

        DateTime DueDate { get; set; }

        /// <summary>
        /// TotalAmount is a decimal, so cents stay exact in base ten, and the contract does not tie
        /// it to Subtotal, TaxAmount or the other amount members.
        /// </summary>
        decimal TotalAmount { get; set; }

        string RefId { get; set; }

        string MelvivexId { get; set; }

        string CurrencyCode { get; set; }

        string Description { get; set; }

        string Terms { get; set; }

        string PurchaseOrderNumber { get; set; }

        string SalesOrderNumber { get; set; }

        // invoice address support
        string ShipToAddressLine1 { get; set; }

        string ShipToAddressLine2 { get; set; }

        string ShipToAddressLine3 { get; set; }

        string ShipToAddressLine4 { get; set; }

        string ShipToCity { get; set; }

        string ShipToStateProvince { get; set; }

        string ShipToPostalCode { get; set; }

        string ShipToCountry { get; set; }

        string ShipToContactName { get; set; }

        string ShipToPhoneNumber { get; set; }

        /// <summary>
        /// The bill-to block repeats the ship-to shape field for field: four address lines, city,
        /// state or province, postal code, country, contact name and phone.
        /// </summary>
        string BillToAddressLine1 { get; set; }

        string BillToAddressLine2 { get; set; }

        string BillToAddressLine3 { get; set; }

        string BillToAddressLine4 { get; set; }

        string BillToCity { get; set; }

        string BillToStateProvince { get; set; }

        string BillToPostalCode { get; set; }

        string BillToCountry { get; set; }

        string BillToContactName { get; set; }

        string BillToPhoneNumber { get; set; }

        /// <summary>
        /// Remit-to follows the same ten-field shape as the ship-to and bill-to blocks.
        /// </summary>
        string RemitToAddressLine1 { get; set; }

        string RemitToAddressLine2 { get; set; }

        string RemitToAddressLine3 { get; set; }

        string RemitToAddressLine4 { get; set; }

        string RemitToCity { get; set; }

        string RemitToStateProvince { get; set; }

        string RemitToPostalCode { get; set; }

        string RemitToCountry { get; set; }

        string RemitToContactName { get; set; }

        string RemitToPhoneNumber { get; set; }

        // invoice details
        string ShippingMethod { get; set; }

        DateTime ShipDate { get; set; }

        string FreeOnboardPoint { get; set; }

        string Salesperson { get; set; }

        string AccountNumber { get; set; }

        string Project { get; set; }

        string AdditionalNotes { get; set; }

        decimal Subtotal { get; set; }

        DateTime TaxDate { get; set; }

        decimal TaxAmount { get; set; }

        decimal ShippingAmount { get; set; }

        decimal Charges { get; set; }

        decimal TradeDiscountAmount { get; set; }

        decimal PrepaidAmount { get; set; }

        /// <summary>
        /// LineTotalAmount is grouped with the invoice-level amounts, not with the Line-prefixed
        /// members below.
        /// </summary>
        decimal LineTotalAmount { get; set; }

        // line item details
        string LineDescription { get; set; }

        /// <summary>
        /// LineNumber is a string, so ordering by it is textual: "10" sorts before "2".
        /// </summary>
        string LineNumber { get; set; }

        string LinePurchaseOrderNumber { get; set; }

        string LinePurchaseOrderLineNumber { get; set; }

        string LineSalesOrderNumber { get; set; }

        string LineSalesOrderLineNumber { get; set; }

        string LineVendorItemNumber { get; set; }

        string LineCustomerItemNumber { get; set; }

        string LineSerialNumber { get; set; }

        string LineLotNumber { get; set; }

        string LineBrand { get; set; }

        string LineColor { get; set; }

        string LineSize { get; set; }

        string LineCountryOfOrigin { get; set; }

        DateTime LineShipDate { get; set; }

        string LineShippingMethod { get; set; }

        string LineFreeOnboardPoint { get; set; }

        string LineShipToAddressLine1 { get; set; }

        string LineShipToAddressLine2 { get; set; }

        string LineShipToAddressLine3 { get; set; }

        string LineShipToAddressLine4 { get; set; }

        string LineShipToCity { get; set; }

        string LineShipToStateProvince { get; set; }

        string LineShipToPostalCode { get; set; }

        string LineShipToCountry { get; set; }

        string LineProject { get; set; }

        /// <summary>
        /// LineQuantity and LineUnitPrice are decimals, and the contract does not require
        /// LineSubtotal to equal their product.
        /// </summary>
        decimal LineQuantity { get; set; }

        string LineUnitOfMeasure { get; set; }

        decimal LineUnitPrice { get; set; }

        decimal LineSubtotal { get; set; }

        DateTime LineTaxDate { get; set; }

        decimal LineTaxAmount { get; set; }

        decimal LineShippingAmount { get; set; }

        decimal LineCharges { get; set; }

        decimal LineTradeDiscountAmount { get; set; }

        // review state
        string Status { get; set; }

        DateTime CreatedDate { get; set; }

        int Id { get; set; }

        // company node suuport
        string CustomerCompanyNodeRefId { get; set; }
    }
}
