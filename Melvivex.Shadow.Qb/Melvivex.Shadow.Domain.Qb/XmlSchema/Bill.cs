namespace Melvivex.Shadow.Domain.Qb.XmlSchema {
    using System;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BillQueryRsType : QueryResponseType {
        /// <remarks/>
        [XmlElement("BillRet")]
        public BillRet[] BillRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BillAddRsType : ResponseType {
        /// <remarks/>
        public BillRet BillRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BillRet : TransactionReturnType {
        /// <remarks/>
        public VendorRef VendorRef { get; set; }
        /// <remarks/>
        public APAccountRef APAccountRef { get; set; }
        /// <remarks/>
        [XmlElement(DataType="date")]
        public DateTime TxnDate { get; set; }
        /// <remarks/>
        [XmlElement(DataType="date")]
        public DateTime DueDate { get; set; }
        /// <remarks/>
        public decimal AmountDue { get; set; }
        /// <remarks/>
        public string RefNumber { get; set; }
        /// <remarks/>
        public TermsRef TermsRef { get; set; }
        /// <remarks/>
        public string Memo { get; set; }
        /// <remarks/>
        public bool IsTaxIncluded { get; set; }
        /// <remarks/>
        public bool IsPaid { get; set; }
        /// <remarks/>
        [XmlElement("LinkedTxn")]
        public LinkedTxn[] LinkedTxn { get; set; }
        /// <remarks/>
        [XmlElement("ExpenseLineRet")]
        public ExpenseLineRet[] ExpenseLineRet { get; set; }
        /// <remarks/>
        public decimal OpenAmount { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BillAdd {
        /// <remarks/>
        public VendorRef VendorRef { get; set; }
        /// <remarks/>
        public APAccountRef APAccountRef { get; set; }
        /// <remarks/>
        public string TxnDate { get; set; }
        /// <remarks/>
        public string DueDate { get; set; }
        /// <remarks/>
        public string RefNumber { get; set; }
        /// <remarks/>
        public TermsRef TermsRef { get; set; }
        /// <remarks/>
        public string Memo { get; set; }
        /// <remarks/>
        public bool IsTaxIncluded { get; set; }
        /// <remarks/>
        [XmlIgnore()]
        public bool IsTaxIncludedSpecified { get; set; }
        /// <remarks/>
        public SalesTaxCodeRef SalesTaxCodeRef { get; set; }
        /// <remarks/>
        [XmlElement("ExpenseLineAdd")]
        public ExpenseLineAdd[] ExpenseLineAdd { get; set; }
        /// <remarks/>
        [XmlElement("ItemLineAdd", typeof(ItemLineAdd))]
        public object[] Items { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ExpenseLineAdd {
        /// <remarks/>
        public AccountRef AccountRef { get; set; }
        /// <remarks/>
        public string Amount { get; set; }
        /// <remarks/>
        public string Memo { get; set; }
        /// <remarks/>
        public ClassRef ClassRef { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ExpenseLineRet {
        /// <remarks/>
        public string TxnLineID { get; set; }
        /// <remarks/>
        public AccountRef AccountRef { get; set; }
        /// <remarks/>
        public decimal Amount { get; set; }
        /// <remarks/>
        public string Memo { get; set; }
        /// <remarks/>
        public ClassRef ClassRef { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ItemLineAdd {
        /// <remarks/>
        public ItemRef ItemRef { get; set; }
        /// <remarks/>
        public string Desc { get; set; }
        /// <remarks/>
        public string Quantity { get; set; }
        /// <remarks/>
        public string Cost { get; set; }
        /// <remarks/>
        public string Amount { get; set; }
        /// <remarks/>
        public ClassRef ClassRef { get; set; }
        /// <remarks/>
        public BillableStatus BillableStatus { get; set; }
        /// <remarks/>
        [XmlIgnore()]
        public bool BillableStatusSpecified { get; set; }
        /// <remarks/>
        public OverrideItemAccountRef OverrideItemAccountRef { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class LinkedTxn {
        /// <remarks/>
        public string TxnID { get; set; }
        /// <remarks/>
        public TxnType TxnType { get; set; }
        /// <remarks/>
        [XmlElement(DataType="date")]
        public DateTime TxnDate { get; set; }
        /// <remarks/>
        public string RefNumber { get; set; }
        /// <remarks/>
        public string LinkType { get; set; }
        /// <remarks/>
        public decimal Amount { get; set; }
    }
}
