namespace Melvivex.Shadow.Edge.Xml
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public class requestImportPaymentCommand
    {
        private bool forcePaperCheckField;

        private bool forcePaperCheckFieldSpecified;

        private string vendorRefIdField;

        private string vendorCompanyNameField;

        private string payToTheOrderOfField;

        private string payToTheOrderOfLine2Field;

        private System.DateTime checkDateField;

        private bool checkDateFieldSpecified;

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

        /// <remarks/>
        public bool forcePaperCheck
        {
            get
            {
                return this.forcePaperCheckField;
            }
            set
            {
                this.forcePaperCheckField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore]
        public bool forcePaperCheckSpecified
        {
            get
            {
                return this.forcePaperCheckFieldSpecified;
            }
            set
            {
                this.forcePaperCheckFieldSpecified = value;
            }
        }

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
        public string payToTheOrderOfLine2
        {
            get
            {
                return this.payToTheOrderOfLine2Field;
            }
            set
            {
                this.payToTheOrderOfLine2Field = value;
            }
        }

        /// <remarks/>
        [XmlElement(DataType = "date")]
        public System.DateTime checkDate
        {
            get
            {
                return this.checkDateField;
            }
            set
            {
                this.checkDateField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore]
        public bool checkDateSpecified
        {
            get
            {
                return this.checkDateFieldSpecified;
            }
            set
            {
                this.checkDateFieldSpecified = value;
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
        public string checkNumber
        {
            get
            {
                return this.checkNumberField;
            }
            set
            {
                this.checkNumberField = value;
            }
        }

        /// <remarks/>
        public requestImportPaymentCommandMemo memo
        {
            get
            {
                return this.memoField;
            }
            set
            {
                this.memoField = value;
            }
        }

        /// <remarks/>
        public string routingNumber
        {
            get
            {
                return this.routingNumberField;
            }
            set
            {
                this.routingNumberField = value;
            }
        }

        /// <remarks/>
        public string accountNumber
        {
            get
            {
                return this.accountNumberField;
            }
            set
            {
                this.accountNumberField = value;
            }
        }

        /// <remarks/>
        public requestImportPaymentCommandAddress address
        {
            get
            {
                return this.addressField;
            }
            set
            {
                this.addressField = value;
            }
        }

        /// <remarks/>
        public string emailAddress
        {
            get
            {
                return this.emailAddressField;
            }
            set
            {
                this.emailAddressField = value;
            }
        }

        /// <remarks/>
        [XmlArrayItem("payableInvoice", IsNullable = false)]
        public requestImportPaymentCommandPayableInvoice[] remittance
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
