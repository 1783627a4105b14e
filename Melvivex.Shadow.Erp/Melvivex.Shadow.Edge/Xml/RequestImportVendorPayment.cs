namespace Melvivex.Shadow.Edge.Xml
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public class requestImportVendorPayment
    {
        private string vendorRefIdField;

        private string vendorCompanyNameField;

        private string vendorEmailAddressField;

        private string payToTheOrderOfField;

        private System.DateTime paymentDateField;

        private bool paymentDateFieldSpecified;

        private string referenceNumberField;

        private decimal amountField;

        private string currencyCodeField;

        private bool markedAsVoidField;

        private bool markedAsVoidFieldSpecified;

        private string paymentMethodTypeField;

        private string paymentMethodNameField;

        private requestImportVendorPaymentPayableInvoice[] remittanceField;

        private string refIdField;

        /// <remarks/>
        public string vendorRefId
        {
            get
            {
                return this.vendorRefIdField;
            }
            set
            {
                this.vendorRefIdField = value;
            }
        }

        /// <remarks/>
        public string vendorCompanyName
        {
            get
            {
                return this.vendorCompanyNameField;
            }
            set
            {
                this.vendorCompanyNameField = value;
            }
        }

        /// <remarks/>
        public string vendorEmailAddress
        {
            get
            {
                return this.vendorEmailAddressField;
            }
            set
            {
                this.vendorEmailAddressField = value;
            }
        }

        /// <remarks/>
        public string payToTheOrderOf
        {
            get
            {
                return this.payToTheOrderOfField;
            }
            set
            {
                this.payToTheOrderOfField = value;
            }
        }

        /// <remarks/>
        [XmlElement(DataType = "date")]
        public System.DateTime paymentDate
        {
            get
            {
                return this.paymentDateField;
            }
            set
            {
                this.paymentDateField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore]
        public bool paymentDateSpecified
        {
            get
            {
                return this.paymentDateFieldSpecified;
            }
            set
            {
                this.paymentDateFieldSpecified = value;
            }
        }

        /// <remarks/>
        public string referenceNumber
        {
            get
            {
                return this.referenceNumberField;
            }
            set
            {
                this.referenceNumberField = value;
            }
        }

        /// <remarks/>
        public decimal amount
        {
            get
            {
                return this.amountField;
            }
            set
            {
                this.amountField = value;
            }
        }

        /// <remarks/>
        public string currencyCode
        {
            get
            {
                return this.currencyCodeField;
            }
            set
            {
                this.currencyCodeField = value;
            }
        }

        /// <remarks/>
        public bool markedAsVoid
        {
            get
            {
                return this.markedAsVoidField;
            }
            set
            {
                this.markedAsVoidField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore]
        public bool markedAsVoidSpecified
        {
            get
            {
                return this.markedAsVoidFieldSpecified;
            }
            set
            {
                this.markedAsVoidFieldSpecified = value;
            }
        }

        /// <remarks/>
        public string paymentMethodType
        {
            get
            {
                return this.paymentMethodTypeField;
            }
            set
            {
                this.paymentMethodTypeField = value;
            }
        }

        /// <remarks/>
        public string paymentMethodName
        {
            get
            {
                return this.paymentMethodNameField;
            }
            set
            {
                this.paymentMethodNameField = value;
            }
        }

        /// <remarks/>
        [XmlArrayItem("payableInvoice", IsNullable = false)]
        public requestImportVendorPaymentPayableInvoice[] remittance
        {
            get
            {
                return this.remittanceField;
            }
            set
            {
                this.remittanceField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute]
        public string refId
        {
            get
            {
                return this.refIdField;
            }
            set
            {
                this.refIdField = value;
            }
        }
    }
}
