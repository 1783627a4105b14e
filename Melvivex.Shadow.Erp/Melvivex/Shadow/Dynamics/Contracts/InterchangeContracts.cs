// The interchange classes of the request and response schemas (http://www.melvivex.com/interchange/...)
// in the shape xsd.exe gives them (as shadow-dynamics-request-11.0.0.cs), with the members the GP adapter reads and writes.
namespace Melvivex.Shadow.Dynamics.Contracts {
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportVendor : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string companyNameField;
        
        private string printOnCheckAsField;
        
        private bool isBlockedField;
        
        private bool isBlockedSpecifiedField;
        
        private requestImportVendorAddress addressField;
        
        private requestImportVendorPrimaryContact primaryContactField;
        
        private string refIdField;
        
        private string aliasNameField;
        
        public string companyName {
            get {
                return this.companyNameField;
            }
            set {
                this.companyNameField = value;
                this.RaisePropertyChanged("companyName");
            }
        }
        
        public string printOnCheckAs {
            get {
                return this.printOnCheckAsField;
            }
            set {
                this.printOnCheckAsField = value;
                this.RaisePropertyChanged("printOnCheckAs");
            }
        }
        
        public bool isBlocked {
            get {
                return this.isBlockedField;
            }
            set {
                this.isBlockedField = value;
                this.RaisePropertyChanged("isBlocked");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isBlockedSpecified {
            get {
                return this.isBlockedSpecifiedField;
            }
            set {
                this.isBlockedSpecifiedField = value;
                this.RaisePropertyChanged("isBlockedSpecified");
            }
        }
        
        public requestImportVendorAddress address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
                this.RaisePropertyChanged("address");
            }
        }
        
        public requestImportVendorPrimaryContact primaryContact {
            get {
                return this.primaryContactField;
            }
            set {
                this.primaryContactField = value;
                this.RaisePropertyChanged("primaryContact");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string refId {
            get {
                return this.refIdField;
            }
            set {
                this.refIdField = value;
                this.RaisePropertyChanged("refId");
            }
        }
        
        public string aliasName {
            get {
                return this.aliasNameField;
            }
            set {
                this.aliasNameField = value;
                this.RaisePropertyChanged("aliasName");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportVendorAddress : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string line1Field;
        
        private string line2Field;
        
        private string line3Field;
        
        private string line4Field;
        
        private string cityField;
        
        private string stateProvinceField;
        
        private string postalCodeField;
        
        private string countryField;
        
        public string line1 {
            get {
                return this.line1Field;
            }
            set {
                this.line1Field = value;
                this.RaisePropertyChanged("line1");
            }
        }
        
        public string line2 {
            get {
                return this.line2Field;
            }
            set {
                this.line2Field = value;
                this.RaisePropertyChanged("line2");
            }
        }
        
        public string line3 {
            get {
                return this.line3Field;
            }
            set {
                this.line3Field = value;
                this.RaisePropertyChanged("line3");
            }
        }
        
        public string line4 {
            get {
                return this.line4Field;
            }
            set {
                this.line4Field = value;
                this.RaisePropertyChanged("line4");
            }
        }
        
        public string city {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
                this.RaisePropertyChanged("city");
            }
        }
        
        public string stateProvince {
            get {
                return this.stateProvinceField;
            }
            set {
                this.stateProvinceField = value;
                this.RaisePropertyChanged("stateProvince");
            }
        }
        
        public string postalCode {
            get {
                return this.postalCodeField;
            }
            set {
                this.postalCodeField = value;
                this.RaisePropertyChanged("postalCode");
            }
        }
        
        public string country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
                this.RaisePropertyChanged("country");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportVendorPrimaryContact : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string firstNameField;
        
        private string lastNameField;
        
        private string emailAddressField;
        
        private string phoneNumberField;
        
        public string firstName {
            get {
                return this.firstNameField;
            }
            set {
                this.firstNameField = value;
                this.RaisePropertyChanged("firstName");
            }
        }
        
        public string lastName {
            get {
                return this.lastNameField;
            }
            set {
                this.lastNameField = value;
                this.RaisePropertyChanged("lastName");
            }
        }
        
        public string emailAddress {
            get {
                return this.emailAddressField;
            }
            set {
                this.emailAddressField = value;
                this.RaisePropertyChanged("emailAddress");
            }
        }
        
        public string phoneNumber {
            get {
                return this.phoneNumberField;
            }
            set {
                this.phoneNumberField = value;
                this.RaisePropertyChanged("phoneNumber");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportCustomerPrimaryContact : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string firstNameField;
        
        private string lastNameField;
        
        private string emailAddressField;
        
        private string phoneNumberField;
        
        public string firstName {
            get {
                return this.firstNameField;
            }
            set {
                this.firstNameField = value;
                this.RaisePropertyChanged("firstName");
            }
        }
        
        public string lastName {
            get {
                return this.lastNameField;
            }
            set {
                this.lastNameField = value;
                this.RaisePropertyChanged("lastName");
            }
        }
        
        public string emailAddress {
            get {
                return this.emailAddressField;
            }
            set {
                this.emailAddressField = value;
                this.RaisePropertyChanged("emailAddress");
            }
        }
        
        public string phoneNumber {
            get {
                return this.phoneNumberField;
            }
            set {
                this.phoneNumberField = value;
                this.RaisePropertyChanged("phoneNumber");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportPayableInvoice : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string vendorRefIdField;
        
        private string vendorCompanyNameField;
        
        private string vendorEmailAddressField;
        
        private string invoiceNumberField;
        
        private System.DateTime invoiceDateField;
        
        private System.DateTime dueDateField;
        
        private decimal amountField;
        
        private decimal balanceField;
        
        private string currencyCodeField;
        
        private string statusField;
        
        private bool isBlockedField;
        
        private bool isBlockedSpecifiedField;
        
        private System.DateTime scheduledPaymentDateField;
        
        private bool scheduledPaymentDateSpecifiedField;
        
        private string additionalNotesField;
        
        private string refIdField;
        
        public string vendorRefId {
            get {
                return this.vendorRefIdField;
            }
            set {
                this.vendorRefIdField = value;
                this.RaisePropertyChanged("vendorRefId");
            }
        }
        
        public string vendorCompanyName {
            get {
                return this.vendorCompanyNameField;
            }
            set {
                this.vendorCompanyNameField = value;
                this.RaisePropertyChanged("vendorCompanyName");
            }
        }
        
        public string vendorEmailAddress {
            get {
                return this.vendorEmailAddressField;
            }
            set {
                this.vendorEmailAddressField = value;
                this.RaisePropertyChanged("vendorEmailAddress");
            }
        }
        
        public string invoiceNumber {
            get {
                return this.invoiceNumberField;
            }
            set {
                this.invoiceNumberField = value;
                this.RaisePropertyChanged("invoiceNumber");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime invoiceDate {
            get {
                return this.invoiceDateField;
            }
            set {
                this.invoiceDateField = value;
                this.RaisePropertyChanged("invoiceDate");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime dueDate {
            get {
                return this.dueDateField;
            }
            set {
                this.dueDateField = value;
                this.RaisePropertyChanged("dueDate");
            }
        }
        
        public decimal amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
                this.RaisePropertyChanged("amount");
            }
        }
        
        public decimal balance {
            get {
                return this.balanceField;
            }
            set {
                this.balanceField = value;
                this.RaisePropertyChanged("balance");
            }
        }
        
        public string currencyCode {
            get {
                return this.currencyCodeField;
            }
            set {
                this.currencyCodeField = value;
                this.RaisePropertyChanged("currencyCode");
            }
        }
        
        public string status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
                this.RaisePropertyChanged("status");
            }
        }
        
        public bool isBlocked {
            get {
                return this.isBlockedField;
            }
            set {
                this.isBlockedField = value;
                this.RaisePropertyChanged("isBlocked");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isBlockedSpecified {
            get {
                return this.isBlockedSpecifiedField;
            }
            set {
                this.isBlockedSpecifiedField = value;
                this.RaisePropertyChanged("isBlockedSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime scheduledPaymentDate {
            get {
                return this.scheduledPaymentDateField;
            }
            set {
                this.scheduledPaymentDateField = value;
                this.RaisePropertyChanged("scheduledPaymentDate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool scheduledPaymentDateSpecified {
            get {
                return this.scheduledPaymentDateSpecifiedField;
            }
            set {
                this.scheduledPaymentDateSpecifiedField = value;
                this.RaisePropertyChanged("scheduledPaymentDateSpecified");
            }
        }
        
        public string additionalNotes {
            get {
                return this.additionalNotesField;
            }
            set {
                this.additionalNotesField = value;
                this.RaisePropertyChanged("additionalNotes");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string refId {
            get {
                return this.refIdField;
            }
            set {
                this.refIdField = value;
                this.RaisePropertyChanged("refId");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportReceivableInvoice : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string customerRefIdField;
        
        private string customerCompanyNameField;
        
        private string customerEmailAddressField;
        
        private string invoiceNumberField;
        
        private System.DateTime invoiceDateField;
        
        private System.DateTime dueDateField;
        
        private decimal totalAmountField;
        
        private decimal balanceField;
        
        private string currencyCodeField;
        
        private string descriptionField;
        
        private string termsField;
        
        private string purchaseOrderNumberField;
        
        private string salesOrderNumberField;
        
        private requestImportReceivableInvoiceShipTo shipToField;
        
        private requestImportReceivableInvoiceBillTo billToField;
        
        private requestImportReceivableInvoiceRemitTo remitToField;
        
        private string shippingMethodField;
        
        private System.DateTime shipDateField;
        
        private bool shipDateSpecifiedField;
        
        private string freeOnBoardPointField;
        
        private string salespersonField;
        
        private string accountNumberField;
        
        private string projectField;
        
        private string additionalNotesField;
        
        private decimal subtotalField;
        
        private bool subtotalSpecifiedField;
        
        private System.DateTime taxDateField;
        
        private bool taxDateSpecifiedField;
        
        private decimal taxAmountField;
        
        private bool taxAmountSpecifiedField;
        
        private decimal shippingAmountField;
        
        private bool shippingAmountSpecifiedField;
        
        private decimal chargesField;
        
        private bool chargesSpecifiedField;
        
        private decimal tradeDiscountAmountField;
        
        private bool tradeDiscountAmountSpecifiedField;
        
        private decimal prepaidAmountField;
        
        private bool prepaidAmountSpecifiedField;
        
        private requestImportReceivableInvoiceLineItem[] lineItemsField;
        
        private string refIdField;
        
        public string customerRefId {
            get {
                return this.customerRefIdField;
            }
            set {
                this.customerRefIdField = value;
                this.RaisePropertyChanged("customerRefId");
            }
        }
        
        public string customerCompanyName {
            get {
                return this.customerCompanyNameField;
            }
            set {
                this.customerCompanyNameField = value;
                this.RaisePropertyChanged("customerCompanyName");
            }
        }
        
        public string customerEmailAddress {
            get {
                return this.customerEmailAddressField;
            }
            set {
                this.customerEmailAddressField = value;
                this.RaisePropertyChanged("customerEmailAddress");
            }
        }
        
        public string invoiceNumber {
            get {
                return this.invoiceNumberField;
            }
            set {
                this.invoiceNumberField = value;
                this.RaisePropertyChanged("invoiceNumber");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime invoiceDate {
            get {
                return this.invoiceDateField;
            }
            set {
                this.invoiceDateField = value;
                this.RaisePropertyChanged("invoiceDate");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime dueDate {
            get {
                return this.dueDateField;
            }
            set {
                this.dueDateField = value;
                this.RaisePropertyChanged("dueDate");
            }
        }
        
        public decimal totalAmount {
            get {
                return this.totalAmountField;
            }
            set {
                this.totalAmountField = value;
                this.RaisePropertyChanged("totalAmount");
            }
        }
        
        public decimal balance {
            get {
                return this.balanceField;
            }
            set {
                this.balanceField = value;
                this.RaisePropertyChanged("balance");
            }
        }
        
        public string currencyCode {
            get {
                return this.currencyCodeField;
            }
            set {
                this.currencyCodeField = value;
                this.RaisePropertyChanged("currencyCode");
            }
        }
        
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
                this.RaisePropertyChanged("description");
            }
        }
        
        public string terms {
            get {
                return this.termsField;
            }
            set {
                this.termsField = value;
                this.RaisePropertyChanged("terms");
            }
        }
        
        public string purchaseOrderNumber {
            get {
                return this.purchaseOrderNumberField;
            }
            set {
                this.purchaseOrderNumberField = value;
                this.RaisePropertyChanged("purchaseOrderNumber");
            }
        }
        
        public string salesOrderNumber {
            get {
                return this.salesOrderNumberField;
            }
            set {
                this.salesOrderNumberField = value;
                this.RaisePropertyChanged("salesOrderNumber");
            }
        }
        
        public requestImportReceivableInvoiceShipTo shipTo {
            get {
                return this.shipToField;
            }
            set {
                this.shipToField = value;
                this.RaisePropertyChanged("shipTo");
            }
        }
        
        public requestImportReceivableInvoiceBillTo billTo {
            get {
                return this.billToField;
            }
            set {
                this.billToField = value;
                this.RaisePropertyChanged("billTo");
            }
        }
        
        public requestImportReceivableInvoiceRemitTo remitTo {
            get {
                return this.remitToField;
            }
            set {
                this.remitToField = value;
                this.RaisePropertyChanged("remitTo");
            }
        }
        
        public string shippingMethod {
            get {
                return this.shippingMethodField;
            }
            set {
                this.shippingMethodField = value;
                this.RaisePropertyChanged("shippingMethod");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime shipDate {
            get {
                return this.shipDateField;
            }
            set {
                this.shipDateField = value;
                this.RaisePropertyChanged("shipDate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool shipDateSpecified {
            get {
                return this.shipDateSpecifiedField;
            }
            set {
                this.shipDateSpecifiedField = value;
                this.RaisePropertyChanged("shipDateSpecified");
            }
        }
        
        public string freeOnBoardPoint {
            get {
                return this.freeOnBoardPointField;
            }
            set {
                this.freeOnBoardPointField = value;
                this.RaisePropertyChanged("freeOnBoardPoint");
            }
        }
        
        public string salesperson {
            get {
                return this.salespersonField;
            }
            set {
                this.salespersonField = value;
                this.RaisePropertyChanged("salesperson");
            }
        }
        
        public string accountNumber {
            get {
                return this.accountNumberField;
            }
            set {
                this.accountNumberField = value;
                this.RaisePropertyChanged("accountNumber");
            }
        }
        
        public string project {
            get {
                return this.projectField;
            }
            set {
                this.projectField = value;
                this.RaisePropertyChanged("project");
            }
        }
        
        public string additionalNotes {
            get {
                return this.additionalNotesField;
            }
            set {
                this.additionalNotesField = value;
                this.RaisePropertyChanged("additionalNotes");
            }
        }
        
        public decimal subtotal {
            get {
                return this.subtotalField;
            }
            set {
                this.subtotalField = value;
                this.RaisePropertyChanged("subtotal");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool subtotalSpecified {
            get {
                return this.subtotalSpecifiedField;
            }
            set {
                this.subtotalSpecifiedField = value;
                this.RaisePropertyChanged("subtotalSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime taxDate {
            get {
                return this.taxDateField;
            }
            set {
                this.taxDateField = value;
                this.RaisePropertyChanged("taxDate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool taxDateSpecified {
            get {
                return this.taxDateSpecifiedField;
            }
            set {
                this.taxDateSpecifiedField = value;
                this.RaisePropertyChanged("taxDateSpecified");
            }
        }
        
        public decimal taxAmount {
            get {
                return this.taxAmountField;
            }
            set {
                this.taxAmountField = value;
                this.RaisePropertyChanged("taxAmount");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool taxAmountSpecified {
            get {
                return this.taxAmountSpecifiedField;
            }
            set {
                this.taxAmountSpecifiedField = value;
                this.RaisePropertyChanged("taxAmountSpecified");
            }
        }
        
        public decimal shippingAmount {
            get {
                return this.shippingAmountField;
            }
            set {
                this.shippingAmountField = value;
                this.RaisePropertyChanged("shippingAmount");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool shippingAmountSpecified {
            get {
                return this.shippingAmountSpecifiedField;
            }
            set {
                this.shippingAmountSpecifiedField = value;
                this.RaisePropertyChanged("shippingAmountSpecified");
            }
        }
        
        public decimal charges {
            get {
                return this.chargesField;
            }
            set {
                this.chargesField = value;
                this.RaisePropertyChanged("charges");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool chargesSpecified {
            get {
                return this.chargesSpecifiedField;
            }
            set {
                this.chargesSpecifiedField = value;
                this.RaisePropertyChanged("chargesSpecified");
            }
        }
        
        public decimal tradeDiscountAmount {
            get {
                return this.tradeDiscountAmountField;
            }
            set {
                this.tradeDiscountAmountField = value;
                this.RaisePropertyChanged("tradeDiscountAmount");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool tradeDiscountAmountSpecified {
            get {
                return this.tradeDiscountAmountSpecifiedField;
            }
            set {
                this.tradeDiscountAmountSpecifiedField = value;
                this.RaisePropertyChanged("tradeDiscountAmountSpecified");
            }
        }
        
        public decimal prepaidAmount {
            get {
                return this.prepaidAmountField;
            }
            set {
                this.prepaidAmountField = value;
                this.RaisePropertyChanged("prepaidAmount");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool prepaidAmountSpecified {
            get {
                return this.prepaidAmountSpecifiedField;
            }
            set {
                this.prepaidAmountSpecifiedField = value;
                this.RaisePropertyChanged("prepaidAmountSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("lineItem", IsNullable = false)]
        public requestImportReceivableInvoiceLineItem[] lineItems {
            get {
                return this.lineItemsField;
            }
            set {
                this.lineItemsField = value;
                this.RaisePropertyChanged("lineItems");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string refId {
            get {
                return this.refIdField;
            }
            set {
                this.refIdField = value;
                this.RaisePropertyChanged("refId");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportReceivableInvoiceShipTo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private requestImportReceivableInvoiceShipToAddress addressField;
        
        private requestImportReceivableInvoiceShipToContact contactField;
        
        public requestImportReceivableInvoiceShipToAddress address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
                this.RaisePropertyChanged("address");
            }
        }
        
        public requestImportReceivableInvoiceShipToContact contact {
            get {
                return this.contactField;
            }
            set {
                this.contactField = value;
                this.RaisePropertyChanged("contact");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportReceivableInvoiceShipToAddress : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string line1Field;
        
        private string line2Field;
        
        private string line3Field;
        
        private string line4Field;
        
        private string cityField;
        
        private string stateProvinceField;
        
        private string postalCodeField;
        
        private string countryField;
        
        public string line1 {
            get {
                return this.line1Field;
            }
            set {
                this.line1Field = value;
                this.RaisePropertyChanged("line1");
            }
        }
        
        public string line2 {
            get {
                return this.line2Field;
            }
            set {
                this.line2Field = value;
                this.RaisePropertyChanged("line2");
            }
        }
        
        public string line3 {
            get {
                return this.line3Field;
            }
            set {
                this.line3Field = value;
                this.RaisePropertyChanged("line3");
            }
        }
        
        public string line4 {
            get {
                return this.line4Field;
            }
            set {
                this.line4Field = value;
                this.RaisePropertyChanged("line4");
            }
        }
        
        public string city {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
                this.RaisePropertyChanged("city");
            }
        }
        
        public string stateProvince {
            get {
                return this.stateProvinceField;
            }
            set {
                this.stateProvinceField = value;
                this.RaisePropertyChanged("stateProvince");
            }
        }
        
        public string postalCode {
            get {
                return this.postalCodeField;
            }
            set {
                this.postalCodeField = value;
                this.RaisePropertyChanged("postalCode");
            }
        }
        
        public string country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
                this.RaisePropertyChanged("country");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportReceivableInvoiceShipToContact : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string nameField;
        
        private string phoneNumberField;
        
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
                this.RaisePropertyChanged("name");
            }
        }
        
        public string phoneNumber {
            get {
                return this.phoneNumberField;
            }
            set {
                this.phoneNumberField = value;
                this.RaisePropertyChanged("phoneNumber");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportReceivableInvoiceBillTo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private requestImportReceivableInvoiceBillToAddress addressField;
        
        private requestImportReceivableInvoiceBillToContact contactField;
        
        public requestImportReceivableInvoiceBillToAddress address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
                this.RaisePropertyChanged("address");
            }
        }
        
        public requestImportReceivableInvoiceBillToContact contact {
            get {
                return this.contactField;
            }
            set {
                this.contactField = value;
                this.RaisePropertyChanged("contact");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportReceivableInvoiceBillToAddress : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string line1Field;
        
        private string line2Field;
        
        private string line3Field;
        
        private string line4Field;
        
        private string cityField;
        
        private string stateProvinceField;
        
        private string postalCodeField;
        
        private string countryField;
        
        public string line1 {
            get {
                return this.line1Field;
            }
            set {
                this.line1Field = value;
                this.RaisePropertyChanged("line1");
            }
        }
        
        public string line2 {
            get {
                return this.line2Field;
            }
            set {
                this.line2Field = value;
                this.RaisePropertyChanged("line2");
            }
        }
        
        public string line3 {
            get {
                return this.line3Field;
            }
            set {
                this.line3Field = value;
                this.RaisePropertyChanged("line3");
            }
        }
        
        public string line4 {
            get {
                return this.line4Field;
            }
            set {
                this.line4Field = value;
                this.RaisePropertyChanged("line4");
            }
        }
        
        public string city {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
                this.RaisePropertyChanged("city");
            }
        }
        
        public string stateProvince {
            get {
                return this.stateProvinceField;
            }
            set {
                this.stateProvinceField = value;
                this.RaisePropertyChanged("stateProvince");
            }
        }
        
        public string postalCode {
            get {
                return this.postalCodeField;
            }
            set {
                this.postalCodeField = value;
                this.RaisePropertyChanged("postalCode");
            }
        }
        
        public string country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
                this.RaisePropertyChanged("country");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportReceivableInvoiceBillToContact : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string nameField;
        
        private string phoneNumberField;
        
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
                this.RaisePropertyChanged("name");
            }
        }
        
        public string phoneNumber {
            get {
                return this.phoneNumberField;
            }
            set {
                this.phoneNumberField = value;
                this.RaisePropertyChanged("phoneNumber");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportReceivableInvoiceRemitTo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private requestImportReceivableInvoiceRemitToAddress addressField;
        
        private requestImportReceivableInvoiceRemitToContact contactField;
        
        public requestImportReceivableInvoiceRemitToAddress address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
                this.RaisePropertyChanged("address");
            }
        }
        
        public requestImportReceivableInvoiceRemitToContact contact {
            get {
                return this.contactField;
            }
            set {
                this.contactField = value;
                this.RaisePropertyChanged("contact");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportReceivableInvoiceRemitToAddress : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string line1Field;
        
        private string line2Field;
        
        private string line3Field;
        
        private string line4Field;
        
        private string cityField;
        
        private string stateProvinceField;
        
        private string postalCodeField;
        
        private string countryField;
        
        public string line1 {
            get {
                return this.line1Field;
            }
            set {
                this.line1Field = value;
                this.RaisePropertyChanged("line1");
            }
        }
        
        public string line2 {
            get {
                return this.line2Field;
            }
            set {
                this.line2Field = value;
                this.RaisePropertyChanged("line2");
            }
        }
        
        public string line3 {
            get {
                return this.line3Field;
            }
            set {
                this.line3Field = value;
                this.RaisePropertyChanged("line3");
            }
        }
        
        public string line4 {
            get {
                return this.line4Field;
            }
            set {
                this.line4Field = value;
                this.RaisePropertyChanged("line4");
            }
        }
        
        public string city {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
                this.RaisePropertyChanged("city");
            }
        }
        
        public string stateProvince {
            get {
                return this.stateProvinceField;
            }
            set {
                this.stateProvinceField = value;
                this.RaisePropertyChanged("stateProvince");
            }
        }
        
        public string postalCode {
            get {
                return this.postalCodeField;
            }
            set {
                this.postalCodeField = value;
                this.RaisePropertyChanged("postalCode");
            }
        }
        
        public string country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
                this.RaisePropertyChanged("country");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportReceivableInvoiceRemitToContact : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string nameField;
        
        private string phoneNumberField;
        
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
                this.RaisePropertyChanged("name");
            }
        }
        
        public string phoneNumber {
            get {
                return this.phoneNumberField;
            }
            set {
                this.phoneNumberField = value;
                this.RaisePropertyChanged("phoneNumber");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportReceivableInvoiceLineItem : object, System.ComponentModel.INotifyPropertyChanged {
        
        private decimal totalAmountField;
        
        private string descriptionField;
        
        private string lineNumberField;
        
        private string purchaseOrderNumberField;
        
        private string purchaseOrderLineNumberField;
        
        private string salesOrderNumberField;
        
        private string salesOrderLineNumberField;
        
        private string vendorItemNumberField;
        
        private string customerItemNumberField;
        
        private string serialNumberField;
        
        private string lotNumberField;
        
        private string brandField;
        
        private string colorField;
        
        private string sizeField;
        
        private string countryOfOriginField;
        
        private System.DateTime shipDateField;
        
        private bool shipDateSpecifiedField;
        
        private string shippingMethodField;
        
        private string freeOnBoardPointField;
        
        private requestImportReceivableInvoiceLineItemShipTo shipToField;
        
        private string projectField;
        
        private decimal quantityField;
        
        private bool quantitySpecifiedField;
        
        private string unitOfMeasureField;
        
        private decimal unitPriceField;
        
        private bool unitPriceSpecifiedField;
        
        private decimal subtotalField;
        
        private bool subtotalSpecifiedField;
        
        private System.DateTime taxDateField;
        
        private bool taxDateSpecifiedField;
        
        private decimal taxAmountField;
        
        private bool taxAmountSpecifiedField;
        
        private decimal shippingAmountField;
        
        private bool shippingAmountSpecifiedField;
        
        private decimal chargesField;
        
        private bool chargesSpecifiedField;
        
        private decimal tradeDiscountAmountField;
        
        private bool tradeDiscountAmountSpecifiedField;
        
        public decimal totalAmount {
            get {
                return this.totalAmountField;
            }
            set {
                this.totalAmountField = value;
                this.RaisePropertyChanged("totalAmount");
            }
        }
        
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
                this.RaisePropertyChanged("description");
            }
        }
        
        public string lineNumber {
            get {
                return this.lineNumberField;
            }
            set {
                this.lineNumberField = value;
                this.RaisePropertyChanged("lineNumber");
            }
        }
        
        public string purchaseOrderNumber {
            get {
                return this.purchaseOrderNumberField;
            }
            set {
                this.purchaseOrderNumberField = value;
                this.RaisePropertyChanged("purchaseOrderNumber");
            }
        }
        
        public string purchaseOrderLineNumber {
            get {
                return this.purchaseOrderLineNumberField;
            }
            set {
                this.purchaseOrderLineNumberField = value;
                this.RaisePropertyChanged("purchaseOrderLineNumber");
            }
        }
        
        public string salesOrderNumber {
            get {
                return this.salesOrderNumberField;
            }
            set {
                this.salesOrderNumberField = value;
                this.RaisePropertyChanged("salesOrderNumber");
            }
        }
        
        public string salesOrderLineNumber {
            get {
                return this.salesOrderLineNumberField;
            }
            set {
                this.salesOrderLineNumberField = value;
                this.RaisePropertyChanged("salesOrderLineNumber");
            }
        }
        
        public string vendorItemNumber {
            get {
                return this.vendorItemNumberField;
            }
            set {
                this.vendorItemNumberField = value;
                this.RaisePropertyChanged("vendorItemNumber");
            }
        }
        
        public string customerItemNumber {
            get {
                return this.customerItemNumberField;
            }
            set {
                this.customerItemNumberField = value;
                this.RaisePropertyChanged("customerItemNumber");
            }
        }
        
        public string serialNumber {
            get {
                return this.serialNumberField;
            }
            set {
                this.serialNumberField = value;
                this.RaisePropertyChanged("serialNumber");
            }
        }
        
        public string lotNumber {
            get {
                return this.lotNumberField;
            }
            set {
                this.lotNumberField = value;
                this.RaisePropertyChanged("lotNumber");
            }
        }
        
        public string brand {
            get {
                return this.brandField;
            }
            set {
                this.brandField = value;
                this.RaisePropertyChanged("brand");
            }
        }
        
        public string color {
            get {
                return this.colorField;
            }
            set {
                this.colorField = value;
                this.RaisePropertyChanged("color");
            }
        }
        
        public string size {
            get {
                return this.sizeField;
            }
            set {
                this.sizeField = value;
                this.RaisePropertyChanged("size");
            }
        }
        
        public string countryOfOrigin {
            get {
                return this.countryOfOriginField;
            }
            set {
                this.countryOfOriginField = value;
                this.RaisePropertyChanged("countryOfOrigin");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime shipDate {
            get {
                return this.shipDateField;
            }
            set {
                this.shipDateField = value;
                this.RaisePropertyChanged("shipDate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool shipDateSpecified {
            get {
                return this.shipDateSpecifiedField;
            }
            set {
                this.shipDateSpecifiedField = value;
                this.RaisePropertyChanged("shipDateSpecified");
            }
        }
        
        public string shippingMethod {
            get {
                return this.shippingMethodField;
            }
            set {
                this.shippingMethodField = value;
                this.RaisePropertyChanged("shippingMethod");
            }
        }
        
        public string freeOnBoardPoint {
            get {
                return this.freeOnBoardPointField;
            }
            set {
                this.freeOnBoardPointField = value;
                this.RaisePropertyChanged("freeOnBoardPoint");
            }
        }
        
        public requestImportReceivableInvoiceLineItemShipTo shipTo {
            get {
                return this.shipToField;
            }
            set {
                this.shipToField = value;
                this.RaisePropertyChanged("shipTo");
            }
        }
        
        public string project {
            get {
                return this.projectField;
            }
            set {
                this.projectField = value;
                this.RaisePropertyChanged("project");
            }
        }
        
        public decimal quantity {
            get {
                return this.quantityField;
            }
            set {
                this.quantityField = value;
                this.RaisePropertyChanged("quantity");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool quantitySpecified {
            get {
                return this.quantitySpecifiedField;
            }
            set {
                this.quantitySpecifiedField = value;
                this.RaisePropertyChanged("quantitySpecified");
            }
        }
        
        public string unitOfMeasure {
            get {
                return this.unitOfMeasureField;
            }
            set {
                this.unitOfMeasureField = value;
                this.RaisePropertyChanged("unitOfMeasure");
            }
        }
        
        public decimal unitPrice {
            get {
                return this.unitPriceField;
            }
            set {
                this.unitPriceField = value;
                this.RaisePropertyChanged("unitPrice");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool unitPriceSpecified {
            get {
                return this.unitPriceSpecifiedField;
            }
            set {
                this.unitPriceSpecifiedField = value;
                this.RaisePropertyChanged("unitPriceSpecified");
            }
        }
        
        public decimal subtotal {
            get {
                return this.subtotalField;
            }
            set {
                this.subtotalField = value;
                this.RaisePropertyChanged("subtotal");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool subtotalSpecified {
            get {
                return this.subtotalSpecifiedField;
            }
            set {
                this.subtotalSpecifiedField = value;
                this.RaisePropertyChanged("subtotalSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime taxDate {
            get {
                return this.taxDateField;
            }
            set {
                this.taxDateField = value;
                this.RaisePropertyChanged("taxDate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool taxDateSpecified {
            get {
                return this.taxDateSpecifiedField;
            }
            set {
                this.taxDateSpecifiedField = value;
                this.RaisePropertyChanged("taxDateSpecified");
            }
        }
        
        public decimal taxAmount {
            get {
                return this.taxAmountField;
            }
            set {
                this.taxAmountField = value;
                this.RaisePropertyChanged("taxAmount");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool taxAmountSpecified {
            get {
                return this.taxAmountSpecifiedField;
            }
            set {
                this.taxAmountSpecifiedField = value;
                this.RaisePropertyChanged("taxAmountSpecified");
            }
        }
        
        public decimal shippingAmount {
            get {
                return this.shippingAmountField;
            }
            set {
                this.shippingAmountField = value;
                this.RaisePropertyChanged("shippingAmount");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool shippingAmountSpecified {
            get {
                return this.shippingAmountSpecifiedField;
            }
            set {
                this.shippingAmountSpecifiedField = value;
                this.RaisePropertyChanged("shippingAmountSpecified");
            }
        }
        
        public decimal charges {
            get {
                return this.chargesField;
            }
            set {
                this.chargesField = value;
                this.RaisePropertyChanged("charges");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool chargesSpecified {
            get {
                return this.chargesSpecifiedField;
            }
            set {
                this.chargesSpecifiedField = value;
                this.RaisePropertyChanged("chargesSpecified");
            }
        }
        
        public decimal tradeDiscountAmount {
            get {
                return this.tradeDiscountAmountField;
            }
            set {
                this.tradeDiscountAmountField = value;
                this.RaisePropertyChanged("tradeDiscountAmount");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool tradeDiscountAmountSpecified {
            get {
                return this.tradeDiscountAmountSpecifiedField;
            }
            set {
                this.tradeDiscountAmountSpecifiedField = value;
                this.RaisePropertyChanged("tradeDiscountAmountSpecified");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportReceivableInvoiceLineItemShipTo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private requestImportReceivableInvoiceLineItemShipToAddress addressField;
        
        public requestImportReceivableInvoiceLineItemShipToAddress address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
                this.RaisePropertyChanged("address");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportReceivableInvoiceLineItemShipToAddress : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string line1Field;
        
        private string line2Field;
        
        private string line3Field;
        
        private string line4Field;
        
        private string cityField;
        
        private string stateProvinceField;
        
        private string postalCodeField;
        
        private string countryField;
        
        public string line1 {
            get {
                return this.line1Field;
            }
            set {
                this.line1Field = value;
                this.RaisePropertyChanged("line1");
            }
        }
        
        public string line2 {
            get {
                return this.line2Field;
            }
            set {
                this.line2Field = value;
                this.RaisePropertyChanged("line2");
            }
        }
        
        public string line3 {
            get {
                return this.line3Field;
            }
            set {
                this.line3Field = value;
                this.RaisePropertyChanged("line3");
            }
        }
        
        public string line4 {
            get {
                return this.line4Field;
            }
            set {
                this.line4Field = value;
                this.RaisePropertyChanged("line4");
            }
        }
        
        public string city {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
                this.RaisePropertyChanged("city");
            }
        }
        
        public string stateProvince {
            get {
                return this.stateProvinceField;
            }
            set {
                this.stateProvinceField = value;
                this.RaisePropertyChanged("stateProvince");
            }
        }
        
        public string postalCode {
            get {
                return this.postalCodeField;
            }
            set {
                this.postalCodeField = value;
                this.RaisePropertyChanged("postalCode");
            }
        }
        
        public string country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
                this.RaisePropertyChanged("country");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportPaymentCommand : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool forcePaperCheckField;
        
        private bool forcePaperCheckSpecifiedField;
        
        private string vendorRefIdField;
        
        private string vendorCompanyNameField;
        
        private string payToTheOrderOfField;
        
        private string payToTheOrderOfLine2Field;
        
        private System.DateTime checkDateField;
        
        private bool checkDateSpecifiedField;
        
        private decimal amountField;
        
        private string currencyCodeField;
        
        private string checkNumberField;
        
        private requestImportPaymentCommandMemo memoField;
        
        private string routingNumberField;
        
        private string accountNumberField;
        
        private requestImportPaymentCommandAddress addressField;
        
        private string emailAddressField;
        
        private requestImportPaymentCommandPayableInvoice[] remittanceField;
        
        private string refIdField;
        
        public bool forcePaperCheck {
            get {
                return this.forcePaperCheckField;
            }
            set {
                this.forcePaperCheckField = value;
                this.RaisePropertyChanged("forcePaperCheck");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool forcePaperCheckSpecified {
            get {
                return this.forcePaperCheckSpecifiedField;
            }
            set {
                this.forcePaperCheckSpecifiedField = value;
                this.RaisePropertyChanged("forcePaperCheckSpecified");
            }
        }
        
        public string vendorRefId {
            get {
                return this.vendorRefIdField;
            }
            set {
                this.vendorRefIdField = value;
                this.RaisePropertyChanged("vendorRefId");
            }
        }
        
        public string vendorCompanyName {
            get {
                return this.vendorCompanyNameField;
            }
            set {
                this.vendorCompanyNameField = value;
                this.RaisePropertyChanged("vendorCompanyName");
            }
        }
        
        public string payToTheOrderOf {
            get {
                return this.payToTheOrderOfField;
            }
            set {
                this.payToTheOrderOfField = value;
                this.RaisePropertyChanged("payToTheOrderOf");
            }
        }
        
        public string payToTheOrderOfLine2 {
            get {
                return this.payToTheOrderOfLine2Field;
            }
            set {
                this.payToTheOrderOfLine2Field = value;
                this.RaisePropertyChanged("payToTheOrderOfLine2");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime checkDate {
            get {
                return this.checkDateField;
            }
            set {
                this.checkDateField = value;
                this.RaisePropertyChanged("checkDate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool checkDateSpecified {
            get {
                return this.checkDateSpecifiedField;
            }
            set {
                this.checkDateSpecifiedField = value;
                this.RaisePropertyChanged("checkDateSpecified");
            }
        }
        
        public decimal amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
                this.RaisePropertyChanged("amount");
            }
        }
        
        public string currencyCode {
            get {
                return this.currencyCodeField;
            }
            set {
                this.currencyCodeField = value;
                this.RaisePropertyChanged("currencyCode");
            }
        }
        
        public string checkNumber {
            get {
                return this.checkNumberField;
            }
            set {
                this.checkNumberField = value;
                this.RaisePropertyChanged("checkNumber");
            }
        }
        
        public requestImportPaymentCommandMemo memo {
            get {
                return this.memoField;
            }
            set {
                this.memoField = value;
                this.RaisePropertyChanged("memo");
            }
        }
        
        public string routingNumber {
            get {
                return this.routingNumberField;
            }
            set {
                this.routingNumberField = value;
                this.RaisePropertyChanged("routingNumber");
            }
        }
        
        public string accountNumber {
            get {
                return this.accountNumberField;
            }
            set {
                this.accountNumberField = value;
                this.RaisePropertyChanged("accountNumber");
            }
        }
        
        public requestImportPaymentCommandAddress address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
                this.RaisePropertyChanged("address");
            }
        }
        
        public string emailAddress {
            get {
                return this.emailAddressField;
            }
            set {
                this.emailAddressField = value;
                this.RaisePropertyChanged("emailAddress");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("payableInvoice", IsNullable = false)]
        public requestImportPaymentCommandPayableInvoice[] remittance {
            get {
                return this.remittanceField;
            }
            set {
                this.remittanceField = value;
                this.RaisePropertyChanged("remittance");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string refId {
            get {
                return this.refIdField;
            }
            set {
                this.refIdField = value;
                this.RaisePropertyChanged("refId");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportPaymentCommandMemo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string line1Field;
        
        private string line2Field;
        
        public string line1 {
            get {
                return this.line1Field;
            }
            set {
                this.line1Field = value;
                this.RaisePropertyChanged("line1");
            }
        }
        
        public string line2 {
            get {
                return this.line2Field;
            }
            set {
                this.line2Field = value;
                this.RaisePropertyChanged("line2");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportPaymentCommandAddress : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string line1Field;
        
        private string line2Field;
        
        private string cityField;
        
        private string stateProvinceField;
        
        private string postalCodeField;
        
        private string countryField;
        
        public string line1 {
            get {
                return this.line1Field;
            }
            set {
                this.line1Field = value;
                this.RaisePropertyChanged("line1");
            }
        }
        
        public string line2 {
            get {
                return this.line2Field;
            }
            set {
                this.line2Field = value;
                this.RaisePropertyChanged("line2");
            }
        }
        
        public string city {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
                this.RaisePropertyChanged("city");
            }
        }
        
        public string stateProvince {
            get {
                return this.stateProvinceField;
            }
            set {
                this.stateProvinceField = value;
                this.RaisePropertyChanged("stateProvince");
            }
        }
        
        public string postalCode {
            get {
                return this.postalCodeField;
            }
            set {
                this.postalCodeField = value;
                this.RaisePropertyChanged("postalCode");
            }
        }
        
        public string country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
                this.RaisePropertyChanged("country");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportPaymentCommandPayableInvoice : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string invoiceNumberField;
        
        private System.DateTime invoiceDateField;
        
        private decimal paidAmountField;
        
        private decimal discountAmountField;
        
        private bool discountAmountSpecifiedField;
        
        private decimal grossAmountField;
        
        private bool grossAmountSpecifiedField;
        
        private string memoField;
        
        private string vpxRequestIdField;
        
        private string refIdField;
        
        public string invoiceNumber {
            get {
                return this.invoiceNumberField;
            }
            set {
                this.invoiceNumberField = value;
                this.RaisePropertyChanged("invoiceNumber");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime invoiceDate {
            get {
                return this.invoiceDateField;
            }
            set {
                this.invoiceDateField = value;
                this.RaisePropertyChanged("invoiceDate");
            }
        }
        
        public decimal paidAmount {
            get {
                return this.paidAmountField;
            }
            set {
                this.paidAmountField = value;
                this.RaisePropertyChanged("paidAmount");
            }
        }
        
        public decimal discountAmount {
            get {
                return this.discountAmountField;
            }
            set {
                this.discountAmountField = value;
                this.RaisePropertyChanged("discountAmount");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool discountAmountSpecified {
            get {
                return this.discountAmountSpecifiedField;
            }
            set {
                this.discountAmountSpecifiedField = value;
                this.RaisePropertyChanged("discountAmountSpecified");
            }
        }
        
        public decimal grossAmount {
            get {
                return this.grossAmountField;
            }
            set {
                this.grossAmountField = value;
                this.RaisePropertyChanged("grossAmount");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool grossAmountSpecified {
            get {
                return this.grossAmountSpecifiedField;
            }
            set {
                this.grossAmountSpecifiedField = value;
                this.RaisePropertyChanged("grossAmountSpecified");
            }
        }
        
        public string memo {
            get {
                return this.memoField;
            }
            set {
                this.memoField = value;
                this.RaisePropertyChanged("memo");
            }
        }
        
        public string vpxRequestId {
            get {
                return this.vpxRequestIdField;
            }
            set {
                this.vpxRequestIdField = value;
                this.RaisePropertyChanged("vpxRequestId");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string refId {
            get {
                return this.refIdField;
            }
            set {
                this.refIdField = value;
                this.RaisePropertyChanged("refId");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportVendorPayment : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string vendorRefIdField;
        
        private string vendorCompanyNameField;
        
        private string vendorEmailAddressField;
        
        private string payToTheOrderOfField;
        
        private System.DateTime paymentDateField;
        
        private bool paymentDateSpecifiedField;
        
        private string referenceNumberField;
        
        private decimal amountField;
        
        private string currencyCodeField;
        
        private bool markedAsVoidField;
        
        private bool markedAsVoidSpecifiedField;
        
        private string paymentMethodTypeField;
        
        private string paymentMethodNameField;
        
        private requestImportVendorPaymentPayableInvoice[] remittanceField;
        
        private string refIdField;
        
        public string vendorRefId {
            get {
                return this.vendorRefIdField;
            }
            set {
                this.vendorRefIdField = value;
                this.RaisePropertyChanged("vendorRefId");
            }
        }
        
        public string vendorCompanyName {
            get {
                return this.vendorCompanyNameField;
            }
            set {
                this.vendorCompanyNameField = value;
                this.RaisePropertyChanged("vendorCompanyName");
            }
        }
        
        public string vendorEmailAddress {
            get {
                return this.vendorEmailAddressField;
            }
            set {
                this.vendorEmailAddressField = value;
                this.RaisePropertyChanged("vendorEmailAddress");
            }
        }
        
        public string payToTheOrderOf {
            get {
                return this.payToTheOrderOfField;
            }
            set {
                this.payToTheOrderOfField = value;
                this.RaisePropertyChanged("payToTheOrderOf");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime paymentDate {
            get {
                return this.paymentDateField;
            }
            set {
                this.paymentDateField = value;
                this.RaisePropertyChanged("paymentDate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool paymentDateSpecified {
            get {
                return this.paymentDateSpecifiedField;
            }
            set {
                this.paymentDateSpecifiedField = value;
                this.RaisePropertyChanged("paymentDateSpecified");
            }
        }
        
        public string referenceNumber {
            get {
                return this.referenceNumberField;
            }
            set {
                this.referenceNumberField = value;
                this.RaisePropertyChanged("referenceNumber");
            }
        }
        
        public decimal amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
                this.RaisePropertyChanged("amount");
            }
        }
        
        public string currencyCode {
            get {
                return this.currencyCodeField;
            }
            set {
                this.currencyCodeField = value;
                this.RaisePropertyChanged("currencyCode");
            }
        }
        
        public bool markedAsVoid {
            get {
                return this.markedAsVoidField;
            }
            set {
                this.markedAsVoidField = value;
                this.RaisePropertyChanged("markedAsVoid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool markedAsVoidSpecified {
            get {
                return this.markedAsVoidSpecifiedField;
            }
            set {
                this.markedAsVoidSpecifiedField = value;
                this.RaisePropertyChanged("markedAsVoidSpecified");
            }
        }
        
        public string paymentMethodType {
            get {
                return this.paymentMethodTypeField;
            }
            set {
                this.paymentMethodTypeField = value;
                this.RaisePropertyChanged("paymentMethodType");
            }
        }
        
        public string paymentMethodName {
            get {
                return this.paymentMethodNameField;
            }
            set {
                this.paymentMethodNameField = value;
                this.RaisePropertyChanged("paymentMethodName");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("payableInvoice", IsNullable = false)]
        public requestImportVendorPaymentPayableInvoice[] remittance {
            get {
                return this.remittanceField;
            }
            set {
                this.remittanceField = value;
                this.RaisePropertyChanged("remittance");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string refId {
            get {
                return this.refIdField;
            }
            set {
                this.refIdField = value;
                this.RaisePropertyChanged("refId");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportVendorPaymentPayableInvoice : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string invoiceNumberField;
        
        private System.DateTime invoiceDateField;
        
        private decimal paidAmountField;
        
        private decimal discountAmountField;
        
        private bool discountAmountSpecifiedField;
        
        private decimal grossAmountField;
        
        private bool grossAmountSpecifiedField;
        
        private string memoField;
        
        private string refIdField;
        
        public string invoiceNumber {
            get {
                return this.invoiceNumberField;
            }
            set {
                this.invoiceNumberField = value;
                this.RaisePropertyChanged("invoiceNumber");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime invoiceDate {
            get {
                return this.invoiceDateField;
            }
            set {
                this.invoiceDateField = value;
                this.RaisePropertyChanged("invoiceDate");
            }
        }
        
        public decimal paidAmount {
            get {
                return this.paidAmountField;
            }
            set {
                this.paidAmountField = value;
                this.RaisePropertyChanged("paidAmount");
            }
        }
        
        public decimal discountAmount {
            get {
                return this.discountAmountField;
            }
            set {
                this.discountAmountField = value;
                this.RaisePropertyChanged("discountAmount");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool discountAmountSpecified {
            get {
                return this.discountAmountSpecifiedField;
            }
            set {
                this.discountAmountSpecifiedField = value;
                this.RaisePropertyChanged("discountAmountSpecified");
            }
        }
        
        public decimal grossAmount {
            get {
                return this.grossAmountField;
            }
            set {
                this.grossAmountField = value;
                this.RaisePropertyChanged("grossAmount");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool grossAmountSpecified {
            get {
                return this.grossAmountSpecifiedField;
            }
            set {
                this.grossAmountSpecifiedField = value;
                this.RaisePropertyChanged("grossAmountSpecified");
            }
        }
        
        public string memo {
            get {
                return this.memoField;
            }
            set {
                this.memoField = value;
                this.RaisePropertyChanged("memo");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string refId {
            get {
                return this.refIdField;
            }
            set {
                this.refIdField = value;
                this.RaisePropertyChanged("refId");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestImportCompanyNode : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string nameField;
        
        private string parentNodeIdField;
        
        private string refIdField;
        
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
                this.RaisePropertyChanged("name");
            }
        }
        
        public string parentNodeId {
            get {
                return this.parentNodeIdField;
            }
            set {
                this.parentNodeIdField = value;
                this.RaisePropertyChanged("parentNodeId");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string refId {
            get {
                return this.refIdField;
            }
            set {
                this.refIdField = value;
                this.RaisePropertyChanged("refId");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestExport : object, System.ComponentModel.INotifyPropertyChanged {
        
        private requestExportVendors vendorsField;
        
        private requestExportVendorPayments vendorPaymentsField;
        
        private requestExportPaymentsFromCustomers paymentsFromCustomersField;
        
        private requestExportInvoicesFromVendors invoicesFromVendorsField;
        
        private requestExportMelvivexExpressRequests melvivexExpressRequestsField;
        
        public requestExportVendors vendors {
            get {
                return this.vendorsField;
            }
            set {
                this.vendorsField = value;
                this.RaisePropertyChanged("vendors");
            }
        }
        
        public requestExportVendorPayments vendorPayments {
            get {
                return this.vendorPaymentsField;
            }
            set {
                this.vendorPaymentsField = value;
                this.RaisePropertyChanged("vendorPayments");
            }
        }
        
        public requestExportPaymentsFromCustomers paymentsFromCustomers {
            get {
                return this.paymentsFromCustomersField;
            }
            set {
                this.paymentsFromCustomersField = value;
                this.RaisePropertyChanged("paymentsFromCustomers");
            }
        }
        
        public requestExportInvoicesFromVendors invoicesFromVendors {
            get {
                return this.invoicesFromVendorsField;
            }
            set {
                this.invoicesFromVendorsField = value;
                this.RaisePropertyChanged("invoicesFromVendors");
            }
        }
        
        public requestExportMelvivexExpressRequests melvivexExpressRequests {
            get {
                return this.melvivexExpressRequestsField;
            }
            set {
                this.melvivexExpressRequestsField = value;
                this.RaisePropertyChanged("melvivexExpressRequests");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestExportVendors : object, System.ComponentModel.INotifyPropertyChanged {
        
        private long checkpointTokenField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long checkpointToken {
            get {
                return this.checkpointTokenField;
            }
            set {
                this.checkpointTokenField = value;
                this.RaisePropertyChanged("checkpointToken");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestExportVendorPayments : object, System.ComponentModel.INotifyPropertyChanged {
        
        private long checkpointTokenField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long checkpointToken {
            get {
                return this.checkpointTokenField;
            }
            set {
                this.checkpointTokenField = value;
                this.RaisePropertyChanged("checkpointToken");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestExportPaymentsFromCustomers : object, System.ComponentModel.INotifyPropertyChanged {
        
        private long checkpointTokenField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long checkpointToken {
            get {
                return this.checkpointTokenField;
            }
            set {
                this.checkpointTokenField = value;
                this.RaisePropertyChanged("checkpointToken");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestExportInvoicesFromVendors : object, System.ComponentModel.INotifyPropertyChanged {
        
        private long checkpointTokenField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long checkpointToken {
            get {
                return this.checkpointTokenField;
            }
            set {
                this.checkpointTokenField = value;
                this.RaisePropertyChanged("checkpointToken");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.melvivex.com/interchange/response", IsNullable = false)]
    public partial class response : object, System.ComponentModel.INotifyPropertyChanged {
        
        private responseValidationError[] validationErrorsField;
        
        private responseRecords[] importResultsField;
        
        private responseExportResults exportResultsField;
        
        private string sessionIdField;
        
        private System.DateTime requestCreationTimeField;
        
        private string requestIdModifierField;
        
        private string organizationalUnitField;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("validationError", IsNullable = false)]
        public responseValidationError[] validationErrors {
            get {
                return this.validationErrorsField;
            }
            set {
                this.validationErrorsField = value;
                this.RaisePropertyChanged("validationErrors");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("records", IsNullable = false)]
        public responseRecords[] importResults {
            get {
                return this.importResultsField;
            }
            set {
                this.importResultsField = value;
                this.RaisePropertyChanged("importResults");
            }
        }
        
        public responseExportResults exportResults {
            get {
                return this.exportResultsField;
            }
            set {
                this.exportResultsField = value;
                this.RaisePropertyChanged("exportResults");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string sessionId {
            get {
                return this.sessionIdField;
            }
            set {
                this.sessionIdField = value;
                this.RaisePropertyChanged("sessionId");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime requestCreationTime {
            get {
                return this.requestCreationTimeField;
            }
            set {
                this.requestCreationTimeField = value;
                this.RaisePropertyChanged("requestCreationTime");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string requestIdModifier {
            get {
                return this.requestIdModifierField;
            }
            set {
                this.requestIdModifierField = value;
                this.RaisePropertyChanged("requestIdModifier");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string organizationalUnit {
            get {
                return this.organizationalUnitField;
            }
            set {
                this.organizationalUnitField = value;
                this.RaisePropertyChanged("organizationalUnit");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    public partial class responseRecords : object, System.ComponentModel.INotifyPropertyChanged {
        
        private responseRecordsRecord[] recordField;
        
        private string typeField;
        
        [System.Xml.Serialization.XmlElementAttribute("record")]
        public responseRecordsRecord[] record {
            get {
                return this.recordField;
            }
            set {
                this.recordField = value;
                this.RaisePropertyChanged("record");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
                this.RaisePropertyChanged("type");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    [System.Xml.Serialization.XmlRootAttribute("record", Namespace = "http://www.melvivex.com/interchange/response", IsNullable = false)]
    public partial class responseRecordsRecord : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string[] messagesField;
        
        private string refIdField;
        
        private string displayNameField;
        
        private responseRecordsRecordResult resultField;
        
        private decimal monetaryValueField;
        
        private bool monetaryValueSpecifiedField;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("message", IsNullable = false)]
        public string[] messages {
            get {
                return this.messagesField;
            }
            set {
                this.messagesField = value;
                this.RaisePropertyChanged("messages");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string refId {
            get {
                return this.refIdField;
            }
            set {
                this.refIdField = value;
                this.RaisePropertyChanged("refId");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string displayName {
            get {
                return this.displayNameField;
            }
            set {
                this.displayNameField = value;
                this.RaisePropertyChanged("displayName");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public responseRecordsRecordResult result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
                this.RaisePropertyChanged("result");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal monetaryValue {
            get {
                return this.monetaryValueField;
            }
            set {
                this.monetaryValueField = value;
                this.RaisePropertyChanged("monetaryValue");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool monetaryValueSpecified {
            get {
                return this.monetaryValueSpecifiedField;
            }
            set {
                this.monetaryValueSpecifiedField = value;
                this.RaisePropertyChanged("monetaryValueSpecified");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    [System.Xml.Serialization.XmlRootAttribute("validationError", Namespace = "http://www.melvivex.com/interchange/response", IsNullable = false)]
    public partial class responseValidationError : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string typeField;
        
        private string ValueField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
                this.RaisePropertyChanged("type");
            }
        }
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.ValueField;
            }
            set {
                this.ValueField = value;
                this.RaisePropertyChanged("Value");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    public partial class responseExportResults : object, System.ComponentModel.INotifyPropertyChanged {
        
        private responseExportResultsVendorPaymentsVendorPayment[] vendorPaymentsField;
        
        private responseExportResultsPaymentsFromCustomersPaymentFromCustomer[] paymentsFromCustomersField;
        
        private responseExportResultsInvoicesFromVendorsInvoiceFromVendor[] invoicesFromVendorsField;
        
        private responseExportResultsMelvivexExpressRequest[] melvivexExpressRequestsField;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("vendorPayment", IsNullable = false)]
        public responseExportResultsVendorPaymentsVendorPayment[] vendorPayments {
            get {
                return this.vendorPaymentsField;
            }
            set {
                this.vendorPaymentsField = value;
                this.RaisePropertyChanged("vendorPayments");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("paymentFromCustomer", IsNullable = false)]
        public responseExportResultsPaymentsFromCustomersPaymentFromCustomer[] paymentsFromCustomers {
            get {
                return this.paymentsFromCustomersField;
            }
            set {
                this.paymentsFromCustomersField = value;
                this.RaisePropertyChanged("paymentsFromCustomers");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("invoiceFromVendor", IsNullable = false)]
        public responseExportResultsInvoicesFromVendorsInvoiceFromVendor[] invoicesFromVendors {
            get {
                return this.invoicesFromVendorsField;
            }
            set {
                this.invoicesFromVendorsField = value;
                this.RaisePropertyChanged("invoicesFromVendors");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("melvivexExpressRequest", IsNullable = false)]
        public responseExportResultsMelvivexExpressRequest[] melvivexExpressRequests {
            get {
                return this.melvivexExpressRequestsField;
            }
            set {
                this.melvivexExpressRequestsField = value;
                this.RaisePropertyChanged("melvivexExpressRequests");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    [System.Xml.Serialization.XmlRootAttribute("vendorPayment", Namespace = "http://www.melvivex.com/interchange/response", IsNullable = false)]
    public partial class responseExportResultsVendorPaymentsVendorPayment : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string vendorRefIdField;
        
        private string vendorCompanyNameField;
        
        private System.DateTime paymentDateField;
        
        private decimal amountField;
        
        private string currencyCodeField;
        
        private string referenceNumberField;
        
        private responseExportResultsVendorPaymentsVendorPaymentStatus statusField;
        
        private responseExportResultsVendorPaymentsVendorPaymentOriginator originatorField;
        
        private responseExportResultsVendorPaymentsVendorPaymentPayableInvoice[] remittanceField;
        
        private string refIdField;
        
        private string melvivexIdField;
        
        private string checkNumberField;
        
        private string bankAccountRefIdField;
        
        private string bankAccountNumberLastFourField;
        
        private responseExportResultsVendorPaymentsVendorPaymentMemo memoField;
        
        public string vendorRefId {
            get {
                return this.vendorRefIdField;
            }
            set {
                this.vendorRefIdField = value;
                this.RaisePropertyChanged("vendorRefId");
            }
        }
        
        public string vendorCompanyName {
            get {
                return this.vendorCompanyNameField;
            }
            set {
                this.vendorCompanyNameField = value;
                this.RaisePropertyChanged("vendorCompanyName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime paymentDate {
            get {
                return this.paymentDateField;
            }
            set {
                this.paymentDateField = value;
                this.RaisePropertyChanged("paymentDate");
            }
        }
        
        public decimal amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
                this.RaisePropertyChanged("amount");
            }
        }
        
        public string currencyCode {
            get {
                return this.currencyCodeField;
            }
            set {
                this.currencyCodeField = value;
                this.RaisePropertyChanged("currencyCode");
            }
        }
        
        public string referenceNumber {
            get {
                return this.referenceNumberField;
            }
            set {
                this.referenceNumberField = value;
                this.RaisePropertyChanged("referenceNumber");
            }
        }
        
        public responseExportResultsVendorPaymentsVendorPaymentStatus status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
                this.RaisePropertyChanged("status");
            }
        }
        
        public responseExportResultsVendorPaymentsVendorPaymentOriginator originator {
            get {
                return this.originatorField;
            }
            set {
                this.originatorField = value;
                this.RaisePropertyChanged("originator");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("payableInvoice", IsNullable = false)]
        public responseExportResultsVendorPaymentsVendorPaymentPayableInvoice[] remittance {
            get {
                return this.remittanceField;
            }
            set {
                this.remittanceField = value;
                this.RaisePropertyChanged("remittance");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string refId {
            get {
                return this.refIdField;
            }
            set {
                this.refIdField = value;
                this.RaisePropertyChanged("refId");
            }
        }
        
        public string melvivexId {
            get {
                return this.melvivexIdField;
            }
            set {
                this.melvivexIdField = value;
                this.RaisePropertyChanged("melvivexId");
            }
        }
        
        public string checkNumber {
            get {
                return this.checkNumberField;
            }
            set {
                this.checkNumberField = value;
                this.RaisePropertyChanged("checkNumber");
            }
        }
        
        public string bankAccountRefId {
            get {
                return this.bankAccountRefIdField;
            }
            set {
                this.bankAccountRefIdField = value;
                this.RaisePropertyChanged("bankAccountRefId");
            }
        }
        
        public string bankAccountNumberLastFour {
            get {
                return this.bankAccountNumberLastFourField;
            }
            set {
                this.bankAccountNumberLastFourField = value;
                this.RaisePropertyChanged("bankAccountNumberLastFour");
            }
        }
        
        public responseExportResultsVendorPaymentsVendorPaymentMemo memo {
            get {
                return this.memoField;
            }
            set {
                this.memoField = value;
                this.RaisePropertyChanged("memo");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    public partial class responseExportResultsVendorPaymentsVendorPaymentPayableInvoice : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string refIdField;
        
        private string invoiceNumberField;
        
        private decimal paidAmountField;
        
        private decimal discountAmountField;
        
        public string refId {
            get {
                return this.refIdField;
            }
            set {
                this.refIdField = value;
                this.RaisePropertyChanged("refId");
            }
        }
        
        public string invoiceNumber {
            get {
                return this.invoiceNumberField;
            }
            set {
                this.invoiceNumberField = value;
                this.RaisePropertyChanged("invoiceNumber");
            }
        }
        
        public decimal paidAmount {
            get {
                return this.paidAmountField;
            }
            set {
                this.paidAmountField = value;
                this.RaisePropertyChanged("paidAmount");
            }
        }
        
        public decimal discountAmount {
            get {
                return this.discountAmountField;
            }
            set {
                this.discountAmountField = value;
                this.RaisePropertyChanged("discountAmount");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    [System.Xml.Serialization.XmlRootAttribute("paymentFromCustomer", Namespace = "http://www.melvivex.com/interchange/response", IsNullable = false)]
    public partial class responseExportResultsPaymentsFromCustomersPaymentFromCustomer : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string customerRefIdField;
        
        private System.DateTime paymentDateField;
        
        private string currencyCodeField;
        
        private string referenceNumberField;
        
        private string refIdField;
        
        private string melvivexIdField;
        
        private string customerCompanyNameField;
        
        private decimal paymentAmountField;
        
        private string bankAccountNameField;
        
        private string bankAccountRefIdField;
        
        private string bankAccountNumberLastFourField;
        
        private string paymentMethodTypeField;
        
        private responseExportResultsPaymentsFromCustomersPaymentFromCustomerInvoice[] remittanceField;
        
        public string customerRefId {
            get {
                return this.customerRefIdField;
            }
            set {
                this.customerRefIdField = value;
                this.RaisePropertyChanged("customerRefId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime paymentDate {
            get {
                return this.paymentDateField;
            }
            set {
                this.paymentDateField = value;
                this.RaisePropertyChanged("paymentDate");
            }
        }
        
        public string currencyCode {
            get {
                return this.currencyCodeField;
            }
            set {
                this.currencyCodeField = value;
                this.RaisePropertyChanged("currencyCode");
            }
        }
        
        public string referenceNumber {
            get {
                return this.referenceNumberField;
            }
            set {
                this.referenceNumberField = value;
                this.RaisePropertyChanged("referenceNumber");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string refId {
            get {
                return this.refIdField;
            }
            set {
                this.refIdField = value;
                this.RaisePropertyChanged("refId");
            }
        }
        
        public string melvivexId {
            get {
                return this.melvivexIdField;
            }
            set {
                this.melvivexIdField = value;
                this.RaisePropertyChanged("melvivexId");
            }
        }
        
        public string customerCompanyName {
            get {
                return this.customerCompanyNameField;
            }
            set {
                this.customerCompanyNameField = value;
                this.RaisePropertyChanged("customerCompanyName");
            }
        }
        
        public decimal paymentAmount {
            get {
                return this.paymentAmountField;
            }
            set {
                this.paymentAmountField = value;
                this.RaisePropertyChanged("paymentAmount");
            }
        }
        
        public string bankAccountName {
            get {
                return this.bankAccountNameField;
            }
            set {
                this.bankAccountNameField = value;
                this.RaisePropertyChanged("bankAccountName");
            }
        }
        
        public string bankAccountRefId {
            get {
                return this.bankAccountRefIdField;
            }
            set {
                this.bankAccountRefIdField = value;
                this.RaisePropertyChanged("bankAccountRefId");
            }
        }
        
        public string bankAccountNumberLastFour {
            get {
                return this.bankAccountNumberLastFourField;
            }
            set {
                this.bankAccountNumberLastFourField = value;
                this.RaisePropertyChanged("bankAccountNumberLastFour");
            }
        }
        
        public string paymentMethodType {
            get {
                return this.paymentMethodTypeField;
            }
            set {
                this.paymentMethodTypeField = value;
                this.RaisePropertyChanged("paymentMethodType");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("invoice", IsNullable = false)]
        public responseExportResultsPaymentsFromCustomersPaymentFromCustomerInvoice[] remittance {
            get {
                return this.remittanceField;
            }
            set {
                this.remittanceField = value;
                this.RaisePropertyChanged("remittance");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    [System.Xml.Serialization.XmlRootAttribute("invoiceFromVendor", Namespace = "http://www.melvivex.com/interchange/response", IsNullable = false)]
    public partial class responseExportResultsInvoicesFromVendorsInvoiceFromVendor : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string vendorRefIdField;
        
        private string invoiceNumberField;
        
        private System.DateTime invoiceDateField;
        
        private System.DateTime dueDateField;
        
        private string currencyCodeField;
        
        private string refIdField;
        
        private string melvivexIdField;
        
        private string vendorCompanyNameField;
        
        private decimal totalAmountField;
        
        private string descriptionField;
        
        private string termsField;
        
        private string purchaseOrderNumberField;
        
        private string salesOrderNumberField;
        
        private responseExportResultsInvoicesFromVendorsInvoiceFromVendorShipTo shipToField;
        
        private responseExportResultsInvoicesFromVendorsInvoiceFromVendorRemitTo remitToField;
        
        private string shippingMethodField;
        
        private System.DateTime shipDateField;
        
        private string freeOnBoardPointField;
        
        private string salespersonField;
        
        private string accountNumberField;
        
        private string projectField;
        
        private string additionalNotesField;
        
        private decimal subtotalField;
        
        private System.DateTime taxDateField;
        
        private decimal taxAmountField;
        
        private decimal shippingAmountField;
        
        private decimal chargesField;
        
        private decimal tradeDiscountAmountField;
        
        private decimal prepaidAmountField;
        
        public string vendorRefId {
            get {
                return this.vendorRefIdField;
            }
            set {
                this.vendorRefIdField = value;
                this.RaisePropertyChanged("vendorRefId");
            }
        }
        
        public string invoiceNumber {
            get {
                return this.invoiceNumberField;
            }
            set {
                this.invoiceNumberField = value;
                this.RaisePropertyChanged("invoiceNumber");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime invoiceDate {
            get {
                return this.invoiceDateField;
            }
            set {
                this.invoiceDateField = value;
                this.RaisePropertyChanged("invoiceDate");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime dueDate {
            get {
                return this.dueDateField;
            }
            set {
                this.dueDateField = value;
                this.RaisePropertyChanged("dueDate");
            }
        }
        
        public string currencyCode {
            get {
                return this.currencyCodeField;
            }
            set {
                this.currencyCodeField = value;
                this.RaisePropertyChanged("currencyCode");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string refId {
            get {
                return this.refIdField;
            }
            set {
                this.refIdField = value;
                this.RaisePropertyChanged("refId");
            }
        }
        
        public string melvivexId {
            get {
                return this.melvivexIdField;
            }
            set {
                this.melvivexIdField = value;
                this.RaisePropertyChanged("melvivexId");
            }
        }
        
        public string vendorCompanyName {
            get {
                return this.vendorCompanyNameField;
            }
            set {
                this.vendorCompanyNameField = value;
                this.RaisePropertyChanged("vendorCompanyName");
            }
        }
        
        public decimal totalAmount {
            get {
                return this.totalAmountField;
            }
            set {
                this.totalAmountField = value;
                this.RaisePropertyChanged("totalAmount");
            }
        }
        
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
                this.RaisePropertyChanged("description");
            }
        }
        
        public string terms {
            get {
                return this.termsField;
            }
            set {
                this.termsField = value;
                this.RaisePropertyChanged("terms");
            }
        }
        
        public string purchaseOrderNumber {
            get {
                return this.purchaseOrderNumberField;
            }
            set {
                this.purchaseOrderNumberField = value;
                this.RaisePropertyChanged("purchaseOrderNumber");
            }
        }
        
        public string salesOrderNumber {
            get {
                return this.salesOrderNumberField;
            }
            set {
                this.salesOrderNumberField = value;
                this.RaisePropertyChanged("salesOrderNumber");
            }
        }
        
        public responseExportResultsInvoicesFromVendorsInvoiceFromVendorShipTo shipTo {
            get {
                return this.shipToField;
            }
            set {
                this.shipToField = value;
                this.RaisePropertyChanged("shipTo");
            }
        }
        
        public responseExportResultsInvoicesFromVendorsInvoiceFromVendorRemitTo remitTo {
            get {
                return this.remitToField;
            }
            set {
                this.remitToField = value;
                this.RaisePropertyChanged("remitTo");
            }
        }
        
        public string shippingMethod {
            get {
                return this.shippingMethodField;
            }
            set {
                this.shippingMethodField = value;
                this.RaisePropertyChanged("shippingMethod");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime shipDate {
            get {
                return this.shipDateField;
            }
            set {
                this.shipDateField = value;
                this.RaisePropertyChanged("shipDate");
            }
        }
        
        public string freeOnBoardPoint {
            get {
                return this.freeOnBoardPointField;
            }
            set {
                this.freeOnBoardPointField = value;
                this.RaisePropertyChanged("freeOnBoardPoint");
            }
        }
        
        public string salesperson {
            get {
                return this.salespersonField;
            }
            set {
                this.salespersonField = value;
                this.RaisePropertyChanged("salesperson");
            }
        }
        
        public string accountNumber {
            get {
                return this.accountNumberField;
            }
            set {
                this.accountNumberField = value;
                this.RaisePropertyChanged("accountNumber");
            }
        }
        
        public string project {
            get {
                return this.projectField;
            }
            set {
                this.projectField = value;
                this.RaisePropertyChanged("project");
            }
        }
        
        public string additionalNotes {
            get {
                return this.additionalNotesField;
            }
            set {
                this.additionalNotesField = value;
                this.RaisePropertyChanged("additionalNotes");
            }
        }
        
        public decimal subtotal {
            get {
                return this.subtotalField;
            }
            set {
                this.subtotalField = value;
                this.RaisePropertyChanged("subtotal");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime taxDate {
            get {
                return this.taxDateField;
            }
            set {
                this.taxDateField = value;
                this.RaisePropertyChanged("taxDate");
            }
        }
        
        public decimal taxAmount {
            get {
                return this.taxAmountField;
            }
            set {
                this.taxAmountField = value;
                this.RaisePropertyChanged("taxAmount");
            }
        }
        
        public decimal shippingAmount {
            get {
                return this.shippingAmountField;
            }
            set {
                this.shippingAmountField = value;
                this.RaisePropertyChanged("shippingAmount");
            }
        }
        
        public decimal charges {
            get {
                return this.chargesField;
            }
            set {
                this.chargesField = value;
                this.RaisePropertyChanged("charges");
            }
        }
        
        public decimal tradeDiscountAmount {
            get {
                return this.tradeDiscountAmountField;
            }
            set {
                this.tradeDiscountAmountField = value;
                this.RaisePropertyChanged("tradeDiscountAmount");
            }
        }
        
        public decimal prepaidAmount {
            get {
                return this.prepaidAmountField;
            }
            set {
                this.prepaidAmountField = value;
                this.RaisePropertyChanged("prepaidAmount");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public partial class requestExportMelvivexExpressRequests : object, System.ComponentModel.INotifyPropertyChanged {
        
        private long checkpointTokenField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long checkpointToken {
            get {
                return this.checkpointTokenField;
            }
            set {
                this.checkpointTokenField = value;
                this.RaisePropertyChanged("checkpointToken");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    [System.Xml.Serialization.XmlRootAttribute("melvivexExpressRequest", Namespace = "http://www.melvivex.com/interchange/response", IsNullable = false)]
    public partial class responseExportResultsMelvivexExpressRequest : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string refIdField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string refId {
            get {
                return this.refIdField;
            }
            set {
                this.refIdField = value;
                this.RaisePropertyChanged("refId");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    public partial class responseExportResultsInvoicesFromVendorsInvoiceFromVendorShipTo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private responseExportResultsInvoicesFromVendorsInvoiceFromVendorShipToAddress addressField;
        
        public responseExportResultsInvoicesFromVendorsInvoiceFromVendorShipToAddress address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
                this.RaisePropertyChanged("address");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    public partial class responseExportResultsInvoicesFromVendorsInvoiceFromVendorShipToAddress : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string line1Field;
        
        private string line2Field;
        
        private string line3Field;
        
        private string line4Field;
        
        private string cityField;
        
        private string stateProvinceField;
        
        private string postalCodeField;
        
        private string countryField;
        
        public string line1 {
            get {
                return this.line1Field;
            }
            set {
                this.line1Field = value;
                this.RaisePropertyChanged("line1");
            }
        }
        
        public string line2 {
            get {
                return this.line2Field;
            }
            set {
                this.line2Field = value;
                this.RaisePropertyChanged("line2");
            }
        }
        
        public string line3 {
            get {
                return this.line3Field;
            }
            set {
                this.line3Field = value;
                this.RaisePropertyChanged("line3");
            }
        }
        
        public string line4 {
            get {
                return this.line4Field;
            }
            set {
                this.line4Field = value;
                this.RaisePropertyChanged("line4");
            }
        }
        
        public string city {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
                this.RaisePropertyChanged("city");
            }
        }
        
        public string stateProvince {
            get {
                return this.stateProvinceField;
            }
            set {
                this.stateProvinceField = value;
                this.RaisePropertyChanged("stateProvince");
            }
        }
        
        public string postalCode {
            get {
                return this.postalCodeField;
            }
            set {
                this.postalCodeField = value;
                this.RaisePropertyChanged("postalCode");
            }
        }
        
        public string country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
                this.RaisePropertyChanged("country");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    public partial class responseExportResultsInvoicesFromVendorsInvoiceFromVendorRemitTo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private responseExportResultsInvoicesFromVendorsInvoiceFromVendorRemitToContact contactField;
        
        public responseExportResultsInvoicesFromVendorsInvoiceFromVendorRemitToContact contact {
            get {
                return this.contactField;
            }
            set {
                this.contactField = value;
                this.RaisePropertyChanged("contact");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    public partial class responseExportResultsInvoicesFromVendorsInvoiceFromVendorRemitToContact : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string nameField;
        
        private string phoneNumberField;
        
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
                this.RaisePropertyChanged("name");
            }
        }
        
        public string phoneNumber {
            get {
                return this.phoneNumberField;
            }
            set {
                this.phoneNumberField = value;
                this.RaisePropertyChanged("phoneNumber");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    public partial class responseExportResultsPaymentsFromCustomersPaymentFromCustomerInvoice : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string invoiceNumberField;
        
        private string linkedInvoiceRefIdField;
        
        private decimal paidAmountField;
        
        private decimal discountAmountField;
        
        private string memoField;
        
        public string invoiceNumber {
            get {
                return this.invoiceNumberField;
            }
            set {
                this.invoiceNumberField = value;
                this.RaisePropertyChanged("invoiceNumber");
            }
        }
        
        public string linkedInvoiceRefId {
            get {
                return this.linkedInvoiceRefIdField;
            }
            set {
                this.linkedInvoiceRefIdField = value;
                this.RaisePropertyChanged("linkedInvoiceRefId");
            }
        }
        
        public decimal paidAmount {
            get {
                return this.paidAmountField;
            }
            set {
                this.paidAmountField = value;
                this.RaisePropertyChanged("paidAmount");
            }
        }
        
        public decimal discountAmount {
            get {
                return this.discountAmountField;
            }
            set {
                this.discountAmountField = value;
                this.RaisePropertyChanged("discountAmount");
            }
        }
        
        public string memo {
            get {
                return this.memoField;
            }
            set {
                this.memoField = value;
                this.RaisePropertyChanged("memo");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    public partial class responseExportResultsVendorPaymentsVendorPaymentMemo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string line1Field;
        
        private string line2Field;
        
        public string line1 {
            get {
                return this.line1Field;
            }
            set {
                this.line1Field = value;
                this.RaisePropertyChanged("line1");
            }
        }
        
        public string line2 {
            get {
                return this.line2Field;
            }
            set {
                this.line2Field = value;
                this.RaisePropertyChanged("line2");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
