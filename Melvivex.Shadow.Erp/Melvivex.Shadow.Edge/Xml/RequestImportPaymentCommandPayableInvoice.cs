namespace Melvivex.Shadow.Edge.Xml
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public class requestImportPaymentCommandPayableInvoice
    {
        private string invoiceNumberField;

        private System.DateTime invoiceDateField;

        private decimal paidAmountField;

        private decimal discountAmountField;

        private bool discountAmountFieldSpecified;

        private decimal grossAmountField;

        private bool grossAmountFieldSpecified;

        private string memoField;

        private string vpxRequestIdField;

        private string refIdField;

        /// <remarks/>
        public string invoiceNumber
        {
            get
            {
                return this.invoiceNumberField;
            }
            set
            {
                this.invoiceNumberField = value;
            }
        }

        /// <remarks/>
        [XmlElement(DataType = "date")]
        public System.DateTime invoiceDate
        {
            get
            {
                return this.invoiceDateField;
            }
            set
            {
                this.invoiceDateField = value;
            }
        }

        /// <remarks/>
        public decimal paidAmount
        {
            get
            {
                return this.paidAmountField;
            }
            set
            {
                this.paidAmountField = value;
            }
        }

        /// <remarks/>
        public decimal discountAmount
        {
            get
            {
                return this.discountAmountField;
            }
            set
            {
                this.discountAmountField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore]
        public bool discountAmountSpecified
        {
            get
            {
                return this.discountAmountFieldSpecified;
            }
            set
            {
                this.discountAmountFieldSpecified = value;
            }
        }

        /// <remarks/>
        public decimal grossAmount
        {
            get
            {
                return this.grossAmountField;
            }
            set
            {
                this.grossAmountField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore]
        public bool grossAmountSpecified
        {
            get
            {
                return this.grossAmountFieldSpecified;
            }
            set
            {
                this.grossAmountFieldSpecified = value;
            }
        }

        /// <remarks/>
        public string memo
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
        public string vpxRequestId
        {
            get
            {
                return this.vpxRequestIdField;
            }
            set
            {
                this.vpxRequestIdField = value;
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
