// The interchange classes of the request and response schemas (http://www.melvivex.com/interchange/...)
// in the shape xsd.exe gives them, with the members the GP adapter reads and writes.
namespace Melvivex.Shadow.Dynamics.Contracts
{
    using System;
    using System.Xml.Serialization;

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportVendor
    {
        public string companyName { get; set; }

        public string printOnCheckAs { get; set; }

        public bool isBlocked { get; set; }

        [XmlIgnore]
        public bool isBlockedSpecified { get; set; }

        public requestImportVendorAddress address { get; set; }

        public requestImportVendorPrimaryContact primaryContact { get; set; }

        [XmlAttribute]
        public string refId { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportVendorAddress
    {
        public string line1 { get; set; }

        public string line2 { get; set; }

        public string line3 { get; set; }

        public string line4 { get; set; }

        public string city { get; set; }

        public string stateProvince { get; set; }

        public string postalCode { get; set; }

        public string country { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportVendorPrimaryContact
    {
        public string firstName { get; set; }

        public string lastName { get; set; }

        public string emailAddress { get; set; }

        public string phoneNumber { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportCustomerPrimaryContact
    {
        public string firstName { get; set; }

        public string lastName { get; set; }

        public string emailAddress { get; set; }

        public string phoneNumber { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportPayableInvoice
    {
        public string vendorRefId { get; set; }

        public string vendorCompanyName { get; set; }

        public string vendorEmailAddress { get; set; }

        public string invoiceNumber { get; set; }

        [XmlElement(DataType = "date")]
        public DateTime invoiceDate { get; set; }

        [XmlElement(DataType = "date")]
        public DateTime dueDate { get; set; }

        public decimal amount { get; set; }

        public decimal balance { get; set; }

        public string currencyCode { get; set; }

        public string status { get; set; }

        public bool isBlocked { get; set; }

        [XmlIgnore]
        public bool isBlockedSpecified { get; set; }

        [XmlElement(DataType = "date")]
        public DateTime scheduledPaymentDate { get; set; }

        [XmlIgnore]
        public bool scheduledPaymentDateSpecified { get; set; }

        public string additionalNotes { get; set; }

        [XmlAttribute]
        public string refId { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportReceivableInvoice
    {
        public string customerRefId { get; set; }

        public string customerCompanyName { get; set; }

        public string customerEmailAddress { get; set; }

        public string invoiceNumber { get; set; }

        [XmlElement(DataType = "date")]
        public DateTime invoiceDate { get; set; }

        [XmlElement(DataType = "date")]
        public DateTime dueDate { get; set; }

        public decimal totalAmount { get; set; }

        public decimal balance { get; set; }

        public string currencyCode { get; set; }

        public string description { get; set; }

        public string terms { get; set; }

        public string purchaseOrderNumber { get; set; }

        public string salesOrderNumber { get; set; }

        public requestImportReceivableInvoiceShipTo shipTo { get; set; }

        public requestImportReceivableInvoiceBillTo billTo { get; set; }

        public requestImportReceivableInvoiceRemitTo remitTo { get; set; }

        public string shippingMethod { get; set; }

        [XmlElement(DataType = "date")]
        public DateTime shipDate { get; set; }

        [XmlIgnore]
        public bool shipDateSpecified { get; set; }

        public string freeOnBoardPoint { get; set; }

        public string salesperson { get; set; }

        public string accountNumber { get; set; }

        public string project { get; set; }

        public string additionalNotes { get; set; }

        public decimal subtotal { get; set; }

        [XmlIgnore]
        public bool subtotalSpecified { get; set; }

        [XmlElement(DataType = "date")]
        public DateTime taxDate { get; set; }

        [XmlIgnore]
        public bool taxDateSpecified { get; set; }

        public decimal taxAmount { get; set; }

        [XmlIgnore]
        public bool taxAmountSpecified { get; set; }

        public decimal shippingAmount { get; set; }

        [XmlIgnore]
        public bool shippingAmountSpecified { get; set; }

        public decimal charges { get; set; }

        [XmlIgnore]
        public bool chargesSpecified { get; set; }

        public decimal tradeDiscountAmount { get; set; }

        [XmlIgnore]
        public bool tradeDiscountAmountSpecified { get; set; }

        public decimal prepaidAmount { get; set; }

        [XmlIgnore]
        public bool prepaidAmountSpecified { get; set; }

        [XmlArrayItem("lineItem", IsNullable = false)]
        public requestImportReceivableInvoiceLineItem[] lineItems { get; set; }

        [XmlAttribute]
        public string refId { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportReceivableInvoiceShipTo
    {
        public requestImportReceivableInvoiceShipToAddress address { get; set; }

        public requestImportReceivableInvoiceShipToContact contact { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportReceivableInvoiceShipToAddress
    {
        public string line1 { get; set; }

        public string line2 { get; set; }

        public string line3 { get; set; }

        public string line4 { get; set; }

        public string city { get; set; }

        public string stateProvince { get; set; }

        public string postalCode { get; set; }

        public string country { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportReceivableInvoiceShipToContact
    {
        public string name { get; set; }

        public string phoneNumber { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportReceivableInvoiceBillTo
    {
        public requestImportReceivableInvoiceBillToAddress address { get; set; }

        public requestImportReceivableInvoiceBillToContact contact { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportReceivableInvoiceBillToAddress
    {
        public string line1 { get; set; }

        public string line2 { get; set; }

        public string line3 { get; set; }

        public string line4 { get; set; }

        public string city { get; set; }

        public string stateProvince { get; set; }

        public string postalCode { get; set; }

        public string country { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportReceivableInvoiceBillToContact
    {
        public string name { get; set; }

        public string phoneNumber { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportReceivableInvoiceRemitTo
    {
        public requestImportReceivableInvoiceRemitToAddress address { get; set; }

        public requestImportReceivableInvoiceRemitToContact contact { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportReceivableInvoiceRemitToAddress
    {
        public string line1 { get; set; }

        public string line2 { get; set; }

        public string line3 { get; set; }

        public string line4 { get; set; }

        public string city { get; set; }

        public string stateProvince { get; set; }

        public string postalCode { get; set; }

        public string country { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportReceivableInvoiceRemitToContact
    {
        public string name { get; set; }

        public string phoneNumber { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportReceivableInvoiceLineItem
    {
        public decimal totalAmount { get; set; }

        public string description { get; set; }

        public string lineNumber { get; set; }

        public string purchaseOrderNumber { get; set; }

        public string purchaseOrderLineNumber { get; set; }

        public string salesOrderNumber { get; set; }

        public string salesOrderLineNumber { get; set; }

        public string vendorItemNumber { get; set; }

        public string customerItemNumber { get; set; }

        public string serialNumber { get; set; }

        public string lotNumber { get; set; }

        public string brand { get; set; }

        public string color { get; set; }

        public string size { get; set; }

        public string countryOfOrigin { get; set; }

        [XmlElement(DataType = "date")]
        public DateTime shipDate { get; set; }

        [XmlIgnore]
        public bool shipDateSpecified { get; set; }

        public string shippingMethod { get; set; }

        public string freeOnBoardPoint { get; set; }

        public requestImportReceivableInvoiceLineItemShipTo shipTo { get; set; }

        public string project { get; set; }

        public decimal quantity { get; set; }

        [XmlIgnore]
        public bool quantitySpecified { get; set; }

        public string unitOfMeasure { get; set; }

        public decimal unitPrice { get; set; }

        [XmlIgnore]
        public bool unitPriceSpecified { get; set; }

        public decimal subtotal { get; set; }

        [XmlIgnore]
        public bool subtotalSpecified { get; set; }

        [XmlElement(DataType = "date")]
        public DateTime taxDate { get; set; }

        [XmlIgnore]
        public bool taxDateSpecified { get; set; }

        public decimal taxAmount { get; set; }

        [XmlIgnore]
        public bool taxAmountSpecified { get; set; }

        public decimal shippingAmount { get; set; }

        [XmlIgnore]
        public bool shippingAmountSpecified { get; set; }

        public decimal charges { get; set; }

        [XmlIgnore]
        public bool chargesSpecified { get; set; }

        public decimal tradeDiscountAmount { get; set; }

        [XmlIgnore]
        public bool tradeDiscountAmountSpecified { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportReceivableInvoiceLineItemShipTo
    {
        public requestImportReceivableInvoiceLineItemShipToAddress address { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportReceivableInvoiceLineItemShipToAddress
    {
        public string line1 { get; set; }

        public string line2 { get; set; }

        public string line3 { get; set; }

        public string line4 { get; set; }

        public string city { get; set; }

        public string stateProvince { get; set; }

        public string postalCode { get; set; }

        public string country { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportPaymentCommand
    {
        public bool forcePaperCheck { get; set; }

        [XmlIgnore]
        public bool forcePaperCheckSpecified { get; set; }

        public string vendorRefId { get; set; }

        public string vendorCompanyName { get; set; }

        public string payToTheOrderOf { get; set; }

        public string payToTheOrderOfLine2 { get; set; }

        [XmlElement(DataType = "date")]
        public DateTime checkDate { get; set; }

        [XmlIgnore]
        public bool checkDateSpecified { get; set; }

        public decimal amount { get; set; }

        public string currencyCode { get; set; }

        public string checkNumber { get; set; }

        public requestImportPaymentCommandMemo memo { get; set; }

        public string routingNumber { get; set; }

        public string accountNumber { get; set; }

        public requestImportPaymentCommandAddress address { get; set; }

        public string emailAddress { get; set; }

        [XmlArrayItem("payableInvoice", IsNullable = false)]
        public requestImportPaymentCommandPayableInvoice[] remittance { get; set; }

        [XmlAttribute]
        public string refId { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportPaymentCommandMemo
    {
        public string line1 { get; set; }

        public string line2 { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportPaymentCommandAddress
    {
        public string line1 { get; set; }

        public string line2 { get; set; }

        public string city { get; set; }

        public string stateProvince { get; set; }

        public string postalCode { get; set; }

        public string country { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportPaymentCommandPayableInvoice
    {
        public string invoiceNumber { get; set; }

        [XmlElement(DataType = "date")]
        public DateTime invoiceDate { get; set; }

        public decimal paidAmount { get; set; }

        public decimal discountAmount { get; set; }

        [XmlIgnore]
        public bool discountAmountSpecified { get; set; }

        public decimal grossAmount { get; set; }

        [XmlIgnore]
        public bool grossAmountSpecified { get; set; }

        public string memo { get; set; }

        public string vpxRequestId { get; set; }

        [XmlAttribute]
        public string refId { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportVendorPayment
    {
        public string vendorRefId { get; set; }

        public string vendorCompanyName { get; set; }

        public string vendorEmailAddress { get; set; }

        public string payToTheOrderOf { get; set; }

        [XmlElement(DataType = "date")]
        public DateTime paymentDate { get; set; }

        [XmlIgnore]
        public bool paymentDateSpecified { get; set; }

        public string referenceNumber { get; set; }

        public decimal amount { get; set; }

        public string currencyCode { get; set; }

        public bool markedAsVoid { get; set; }

        [XmlIgnore]
        public bool markedAsVoidSpecified { get; set; }

        public string paymentMethodType { get; set; }

        public string paymentMethodName { get; set; }

        [XmlArrayItem("payableInvoice", IsNullable = false)]
        public requestImportVendorPaymentPayableInvoice[] remittance { get; set; }

        [XmlAttribute]
        public string refId { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportVendorPaymentPayableInvoice
    {
        public string invoiceNumber { get; set; }

        [XmlElement(DataType = "date")]
        public DateTime invoiceDate { get; set; }

        public decimal paidAmount { get; set; }

        public decimal discountAmount { get; set; }

        [XmlIgnore]
        public bool discountAmountSpecified { get; set; }

        public decimal grossAmount { get; set; }

        [XmlIgnore]
        public bool grossAmountSpecified { get; set; }

        public string memo { get; set; }

        [XmlAttribute]
        public string refId { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportCompanyNode
    {
        public string name { get; set; }

        public string parentNodeId { get; set; }

        [XmlAttribute]
        public string refId { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestExport
    {
        public requestExportVendors vendors { get; set; }

        public requestExportVendorPayments vendorPayments { get; set; }

        public requestExportPaymentsFromCustomers paymentsFromCustomers { get; set; }

        public requestExportInvoicesFromVendors invoicesFromVendors { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestExportVendors
    {
        [XmlAttribute]
        public long checkpoint { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestExportVendorPayments
    {
        [XmlAttribute]
        public long checkpoint { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestExportPaymentsFromCustomers
    {
        [XmlAttribute]
        public long checkpoint { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestExportInvoicesFromVendors
    {
        [XmlAttribute]
        public long checkpoint { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    [XmlRoot(Namespace = "http://www.melvivex.com/interchange/response", IsNullable = false)]
    public partial class response
    {
        [XmlArrayItem("validationError", IsNullable = false)]
        public responseValidationError[] validationErrors { get; set; }

        [XmlArrayItem("records", IsNullable = false)]
        public responseRecords[] importResults { get; set; }

        public responseExportResults exportResults { get; set; }

        [XmlAttribute]
        public string sessionId { get; set; }

        [XmlAttribute]
        public DateTime requestCreationTime { get; set; }

        [XmlAttribute]
        public string requestIdModifier { get; set; }

        [XmlAttribute]
        public string organizationalUnit { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    public partial class responseRecords
    {
        [XmlElement("record")]
        public responseRecordsRecord[] record { get; set; }

        [XmlAttribute]
        public string type { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    [XmlRoot("record", Namespace = "http://www.melvivex.com/interchange/response", IsNullable = false)]
    public partial class responseRecordsRecord
    {
        [XmlArrayItem("message", IsNullable = false)]
        public string[] messages { get; set; }

        [XmlAttribute]
        public string refId { get; set; }

        [XmlAttribute]
        public string displayName { get; set; }

        [XmlAttribute]
        public responseRecordsRecordResult result { get; set; }

        [XmlAttribute]
        public decimal monetaryValue { get; set; }

        [XmlIgnore]
        public bool monetaryValueSpecified { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    [XmlRoot("validationError", Namespace = "http://www.melvivex.com/interchange/response", IsNullable = false)]
    public partial class responseValidationError
    {
        [XmlAttribute]
        public string type { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    public partial class responseExportResults
    {
        [XmlArrayItem("vendorPayment", IsNullable = false)]
        public responseExportResultsVendorPaymentsVendorPayment[] vendorPayments { get; set; }

        [XmlArrayItem("paymentFromCustomer", IsNullable = false)]
        public responseExportResultsPaymentsFromCustomersPaymentFromCustomer[] paymentsFromCustomers { get; set; }

        [XmlArrayItem("invoiceFromVendor", IsNullable = false)]
        public responseExportResultsInvoicesFromVendorsInvoiceFromVendor[] invoicesFromVendors { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    [XmlRoot("vendorPayment", Namespace = "http://www.melvivex.com/interchange/response", IsNullable = false)]
    public partial class responseExportResultsVendorPaymentsVendorPayment
    {
        public string vendorRefId { get; set; }

        public string vendorCompanyName { get; set; }

        [XmlElement(DataType = "date")]
        public DateTime paymentDate { get; set; }

        public decimal amount { get; set; }

        public string currencyCode { get; set; }

        public string referenceNumber { get; set; }

        public responseExportResultsVendorPaymentsVendorPaymentStatus status { get; set; }

        public responseExportResultsVendorPaymentsVendorPaymentOriginator originator { get; set; }

        [XmlArrayItem("payableInvoice", IsNullable = false)]
        public responseExportResultsVendorPaymentsVendorPaymentPayableInvoice[] remittance { get; set; }

        [XmlAttribute]
        public string refId { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    public partial class responseExportResultsVendorPaymentsVendorPaymentPayableInvoice
    {
        public string refId { get; set; }

        public string invoiceNumber { get; set; }

        public decimal paidAmount { get; set; }

        public decimal discountAmount { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    [XmlRoot("paymentFromCustomer", Namespace = "http://www.melvivex.com/interchange/response", IsNullable = false)]
    public partial class responseExportResultsPaymentsFromCustomersPaymentFromCustomer
    {
        public string customerRefId { get; set; }

        [XmlElement(DataType = "date")]
        public DateTime paymentDate { get; set; }

        public decimal amount { get; set; }

        public string currencyCode { get; set; }

        public string referenceNumber { get; set; }

        [XmlAttribute]
        public string refId { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    [XmlRoot("invoiceFromVendor", Namespace = "http://www.melvivex.com/interchange/response", IsNullable = false)]
    public partial class responseExportResultsInvoicesFromVendorsInvoiceFromVendor
    {
        public string vendorRefId { get; set; }

        public string invoiceNumber { get; set; }

        [XmlElement(DataType = "date")]
        public DateTime invoiceDate { get; set; }

        [XmlElement(DataType = "date")]
        public DateTime dueDate { get; set; }

        public decimal amount { get; set; }

        public string currencyCode { get; set; }

        [XmlAttribute]
        public string refId { get; set; }
    }
}
