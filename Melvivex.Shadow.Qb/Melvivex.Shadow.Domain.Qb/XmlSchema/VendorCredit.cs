namespace Melvivex.Shadow.Domain.Qb.XmlSchema {
    using System;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class VendorCreditQueryRsType : QueryResponseType {
        /// <remarks/>
        [XmlElement("VendorCreditRet")]
        public VendorCreditRet[] VendorCreditRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class VendorCreditAddRsType : ResponseType {
        /// <remarks/>
        public VendorCreditRet VendorCreditRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class VendorCreditRet : TransactionReturnType {
        /// <remarks/>
        public VendorRef VendorRef { get; set; }
        /// <remarks/>
        public APAccountRef APAccountRef { get; set; }
        /// <remarks/>
        [XmlElement(DataType="date")]
        public DateTime TxnDate { get; set; }
        /// <remarks/>
        public decimal CreditAmount { get; set; }
        /// <remarks/>
        public string RefNumber { get; set; }
        /// <remarks/>
        public string Memo { get; set; }
        /// <remarks/>
        public bool IsTaxIncluded { get; set; }
        /// <remarks/>
        [XmlElement("LinkedTxn")]
        public LinkedTxn[] LinkedTxn { get; set; }
        /// <remarks/>
        [XmlIgnore()]
        public decimal OpenAmount { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class VendorCreditAdd {
        /// <remarks/>
        public VendorRef VendorRef { get; set; }
        /// <remarks/>
        public APAccountRef APAccountRef { get; set; }
        /// <remarks/>
        public string TxnDate { get; set; }
        /// <remarks/>
        public string RefNumber { get; set; }
        /// <remarks/>
        public string Memo { get; set; }
        /// <remarks/>
        [XmlElement("ExpenseLineAdd")]
        public ExpenseLineAdd[] ExpenseLineAdd { get; set; }
        /// <remarks/>
        [XmlElement("ItemLineAdd", typeof(ItemLineAdd))]
        public object[] Items { get; set; }
    }
}
