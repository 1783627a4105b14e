namespace Melvivex.Shadow.Domain.Qb.XmlSchema {
    using System;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CheckQueryRqType : QueryRequestType {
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
        /// <remarks/>
        [XmlElement("OwnerID")]
        public string[] OwnerID { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CheckAddRqType : RequestType {
        /// <remarks/>
        public CheckAdd CheckAdd { get; set; }
        /// <remarks/>
        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CheckModRqType : RequestType {
        /// <remarks/>
        public CheckMod CheckMod { get; set; }
        /// <remarks/>
        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CheckQueryRsType : QueryResponseType {
        /// <remarks/>
        [XmlElement("CheckRet")]
        public CheckRet[] CheckRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CheckAddRsType : ResponseType {
        /// <remarks/>
        public CheckRet CheckRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CheckModRsType : ResponseType {
        /// <remarks/>
        public CheckRet CheckRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CheckRet : TransactionReturnType {
        /// <remarks/>
        public AccountRef AccountRef { get; set; }
        /// <remarks/>
        public PayeeEntityRef PayeeEntityRef { get; set; }
        /// <remarks/>
        public string RefNumber { get; set; }
        /// <remarks/>
        [XmlElement(DataType="date")]
        public DateTime TxnDate { get; set; }
        /// <remarks/>
        public decimal Amount { get; set; }
        /// <remarks/>
        public string Memo { get; set; }
        /// <remarks/>
        public Address Address { get; set; }
        /// <remarks/>
        public bool IsToBePrinted { get; set; }
        /// <remarks/>
        [XmlElement("ExpenseLineRet")]
        public ExpenseLineRet[] ExpenseLineRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CheckAdd {
        /// <remarks/>
        public AccountRef AccountRef { get; set; }
        /// <remarks/>
        public PayeeEntityRef PayeeEntityRef { get; set; }
        /// <remarks/>
        public string RefNumber { get; set; }
        /// <remarks/>
        public string TxnDate { get; set; }
        /// <remarks/>
        public string Memo { get; set; }
        /// <remarks/>
        public Address Address { get; set; }
        /// <remarks/>
        public string IsToBePrinted { get; set; }
        /// <remarks/>
        [XmlElement("ExpenseLineAdd")]
        public ExpenseLineAdd[] ExpenseLineAdd { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CheckMod {
        /// <remarks/>
        public string TxnID { get; set; }
        /// <remarks/>
        public string EditSequence { get; set; }
        /// <remarks/>
        public string RefNumber { get; set; }
        /// <remarks/>
        public string IsToBePrinted { get; set; }
    }
}
