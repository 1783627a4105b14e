namespace Melvivex.Shadow.Domain.Qb.XmlSchema {
    using System;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ReceivePaymentQueryRqType : QueryRequestType {
        /// <remarks/>
        [XmlElement("AccountFilter", typeof(AccountFilter))]
        [XmlElement("EntityFilter", typeof(EntityFilter))]
        [XmlElement("MaxReturned", typeof(string), DataType="integer")]
        [XmlElement("ModifiedDateRangeFilter", typeof(ModifiedDateRangeFilter))]
        [XmlElement("RefNumber", typeof(string))]
        [XmlElement("RefNumberCaseSensitive", typeof(string))]
        [XmlElement("RefNumberFilter", typeof(RefNumberFilter))]
        [XmlElement("RefNumberRangeFilter", typeof(RefNumberRangeFilter))]
        [XmlElement("TxnDateRangeFilter", typeof(TransactionDateRangeFilter))]
        [XmlElement("TxnID", typeof(string))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items { get; set; }
        /// <remarks/>
        [XmlElement("ItemsElementName")]
        [XmlIgnore()]
        public TxnQueryItemsType[] ItemsElementName { get; set; }
        /// <remarks/>
        public bool IncludeLineItems { get; set; }
        /// <remarks/>
        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ReceivePaymentAddRqType : RequestType {
        /// <remarks/>
        public ReceivePaymentAdd ReceivePaymentAdd { get; set; }
        /// <remarks/>
        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ReceivePaymentModRqType : RequestType {
        /// <remarks/>
        public ReceivePaymentMod ReceivePaymentMod { get; set; }
        /// <remarks/>
        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ReceivePaymentQueryRsType : QueryResponseType {
        /// <remarks/>
        [XmlElement("ReceivePaymentRet")]
        public ReceivePaymentRet[] ReceivePaymentRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ReceivePaymentAddRsType : ResponseType {
        /// <remarks/>
        public ReceivePaymentRet ReceivePaymentRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ReceivePaymentModRsType : ResponseType {
        /// <remarks/>
        public ReceivePaymentRet ReceivePaymentRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ReceivePaymentRet : TransactionReturnType {
        /// <remarks/>
        public CustomerRef CustomerRef { get; set; }
        /// <remarks/>
        public ARAccountRef ARAccountRef { get; set; }
        /// <remarks/>
        [XmlElement(DataType="date")]
        public DateTime TxnDate { get; set; }
        /// <remarks/>
        public string RefNumber { get; set; }
        /// <remarks/>
        public decimal TotalAmount { get; set; }
        /// <remarks/>
        public PaymentMethodRef PaymentMethodRef { get; set; }
        /// <remarks/>
        public string Memo { get; set; }
        /// <remarks/>
        [XmlElement("AppliedToTxnRet")]
        public AppliedToTxnRet[] AppliedToTxnRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ReceivePaymentAdd {
        /// <remarks/>
        public CustomerRef CustomerRef { get; set; }
        /// <remarks/>
        public ARAccountRef ARAccountRef { get; set; }
        /// <remarks/>
        public string TxnDate { get; set; }
        /// <remarks/>
        public string RefNumber { get; set; }
        /// <remarks/>
        public string TotalAmount { get; set; }
        /// <remarks/>
        public PaymentMethodRef PaymentMethodRef { get; set; }
        /// <remarks/>
        public string Memo { get; set; }
        /// <remarks/>
        [XmlElement("IsAutoApply", typeof(string))]
        [XmlElement("AppliedToTxnAdd", typeof(AppliedToTxnAdd))]
        public object[] Items { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ReceivePaymentMod {
        /// <remarks/>
        public string TxnID { get; set; }
        /// <remarks/>
        public string EditSequence { get; set; }
    }
}
