namespace Melvivex.Shadow.Dynamics.Contracts {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.melvivex.com/interchange/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.melvivex.com/interchange/request", IsNullable=false)]
    public class request : object, System.ComponentModel.INotifyPropertyChanged {
        
        private requestImport importField;
        
        private requestExport exportField;
        
        private decimal versionField;
        
        private bool versionFieldSpecified;
        
        private string organizationalUnitField;
        
        private System.DateTime requestCreationTimeField;

        private string requestIdModifierField;

        public requestImport import {
            get {
                return this.importField;
            }
            set {
                this.importField = value;
                this.RaisePropertyChanged("import");
            }
        }

        public requestExport export {
            get {
                return this.exportField;
            }
            set {
                this.exportField = value;
                this.RaisePropertyChanged("export");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal version {
            set {
                this.versionField = value;
                this.RaisePropertyChanged("version");
            }
            get {
                return this.versionField;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool versionSpecified {
            set {
                this.versionFieldSpecified = value;
                this.RaisePropertyChanged("versionSpecified");
            }
            get {
                return this.versionFieldSpecified;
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.melvivex.com/interchange/request")]
    public class requestImport : object, System.ComponentModel.INotifyPropertyChanged {
        
        private requestImportBankAccount[] bankAccountsField;
        
        private requestImportCustomer[] customersField;
        
        private requestImportVendor[] vendorsField;
        
        private requestImportReceivableInvoice[] receivableInvoicesField;
        
        private requestImportPayableInvoice[] payableInvoicesField;
        
        private requestImportPaymentCommand[] paymentCommandsField;
        
        private requestImportVendorPayment[] vendorPaymentsField;
        
        private requestImportCompanyNode[] companyNodesField;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("bankAccount", IsNullable=false)]
        public requestImportBankAccount[] bankAccounts {
            get {
                return this.bankAccountsField;
            }
            set {
                this.bankAccountsField = value;
                this.RaisePropertyChanged("bankAccounts");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("customer", IsNullable=false)]
        public requestImportCustomer[] customers {
            get {
                return this.customersField;
            }
            set {
                this.customersField = value;
                this.RaisePropertyChanged("customers");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("vendor", IsNullable=false)]
        public requestImportVendor[] vendors {
            get {
                return this.vendorsField;
            }
            set {
                this.vendorsField = value;
                this.RaisePropertyChanged("vendors");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("receivableInvoice", IsNullable=false)]
        public requestImportReceivableInvoice[] receivableInvoices {
            get {
                return this.receivableInvoicesField;
            }
            set {
                this.receivableInvoicesField = value;
                this.RaisePropertyChanged("receivableInvoices");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("payableInvoice", IsNullable=false)]
        public requestImportPayableInvoice[] payableInvoices {
            get {
                return this.payableInvoicesField;
            }
            set {
                this.payableInvoicesField = value;
                this.RaisePropertyChanged("payableInvoices");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("paymentCommand", IsNullable=false)]
        public requestImportPaymentCommand[] paymentCommands {
            get {
                return this.paymentCommandsField;
            }
            set {
                this.paymentCommandsField = value;
                this.RaisePropertyChanged("paymentCommands");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("vendorPayment", IsNullable=false)]
        public requestImportVendorPayment[] vendorPayments {
            get {
                return this.vendorPaymentsField;
            }
            set {
                this.vendorPaymentsField = value;
                this.RaisePropertyChanged("vendorPayments");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("companyNode", IsNullable=false)]
        public requestImportCompanyNode[] companyNodes {
            get {
                return this.companyNodesField;
            }
            set {
                this.companyNodesField = value;
                this.RaisePropertyChanged("companyNodes");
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.melvivex.com/interchange/request")]
    public class requestImportBankAccount : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string nameField;
        
        private string routingNumberField;
        
        private string accountNumberField;

        private string refIdField;

        private string matchingCriteriaField;

        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
                this.RaisePropertyChanged("name");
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
        public string matchingCriteria {
            get {
                return this.matchingCriteriaField;
            }
            set {
                this.matchingCriteriaField = value;
                this.RaisePropertyChanged("matchingCriteria");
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.melvivex.com/interchange/request")]
    public class requestImportCustomer : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string companyNameField;
        
        private string aliasNameField;
        
        private requestImportCustomerAddress addressField;
        
        private requestImportCustomerPrimaryContact primaryContactField;

        private string refIdField;

        public string companyName {
            get {
                return this.companyNameField;
            }
            set {
                this.companyNameField = value;
                this.RaisePropertyChanged("companyName");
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
        
        public requestImportCustomerAddress address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
                this.RaisePropertyChanged("address");
            }
        }
        
        public requestImportCustomerPrimaryContact primaryContact {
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.melvivex.com/interchange/request")]
    public class requestImportCustomerAddress : object, System.ComponentModel.INotifyPropertyChanged {
        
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
}
