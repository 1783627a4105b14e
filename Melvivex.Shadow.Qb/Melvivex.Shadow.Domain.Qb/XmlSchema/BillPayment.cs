namespace Melvivex.Shadow.Domain.Qb.XmlSchema {
    using System;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BillPaymentCheckQueryRsType : QueryResponseType {
        /// <remarks/>
        [XmlElement("BillPaymentCheckRet")]
        public BillPaymentCheckRet[] BillPaymentCheckRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BillPaymentCheckAddRsType : ResponseType {
        /// <remarks/>
        public BillPaymentCheckRet BillPaymentCheckRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BillPaymentCheckModRsType : ResponseType {
        /// <remarks/>
        public BillPaymentCheckRet BillPaymentCheckRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BillPaymentCreditCardQueryRqType : QueryRequestType {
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
        public string IncludeLineItems { get; set; }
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
    public partial class BillPaymentCreditCardAddRqType : RequestType {
        /// <remarks/>
        public BillPaymentCreditCardAdd BillPaymentCreditCardAdd { get; set; }
        /// <remarks/>
        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BillPaymentCreditCardQueryRsType : QueryResponseType {
        /// <remarks/>
        [XmlElement("BillPaymentCreditCardRet")]
        public BillPaymentCreditCardRet[] BillPaymentCreditCardRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BillPaymentCreditCardAddRsType : ResponseType {
        /// <remarks/>
        public BillPaymentCreditCardRet BillPaymentCreditCardRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BillPaymentCheckRet : TransactionReturnType {
        /// <remarks/>
        public PayeeEntityRef PayeeEntityRef { get; set; }
        /// <remarks/>
        public APAccountRef APAccountRef { get; set; }
        /// <remarks/>
        [XmlElement(DataType="date")]
        public DateTime TxnDate { get; set; }
        /// <remarks/>
        public BankAccountRef BankAccountRef { get; set; }
        /// <remarks/>
        public decimal Amount { get; set; }
        /// <remarks/>
        public string RefNumber { get; set; }
        /// <remarks/>
        public string Memo { get; set; }
        /// <remarks/>
        public Address Address { get; set; }
        /// <remarks/>
        public bool IsToBePrinted { get; set; }
        /// <remarks/>
        [XmlElement("AppliedToTxnRet")]
        public AppliedToTxnRet[] AppliedToTxnRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BillPaymentCreditCardRet : TransactionReturnType {
        /// <remarks/>
        public PayeeEntityRef PayeeEntityRef { get; set; }
        /// <remarks/>
        public APAccountRef APAccountRef { get; set; }
        /// <remarks/>
        [XmlElement(DataType="date")]
        public DateTime TxnDate { get; set; }
        /// <remarks/>
        public CreditCardAccountRef CreditCardAccountRef { get; set; }
        /// <remarks/>
        public decimal Amount { get; set; }
        /// <remarks/>
        public string RefNumber { get; set; }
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
    public partial class BillPaymentCreditCardAdd {
        /// <remarks/>
        public PayeeEntityRef PayeeEntityRef { get; set; }
        /// <remarks/>
        public APAccountRef APAccountRef { get; set; }
        /// <remarks/>
        public string TxnDate { get; set; }
        /// <remarks/>
        public CreditCardAccountRef CreditCardAccountRef { get; set; }
        /// <remarks/>
        public string RefNumber { get; set; }
        /// <remarks/>
        public string Memo { get; set; }
        /// <remarks/>
        [XmlElement("AppliedToTxnAdd")]
        public AppliedToTxnAdd[] AppliedToTxnAdd { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AppliedToTxnAdd {
        /// <remarks/>
        public AppliedToTxnAddTxnID TxnID { get; set; }
        /// <remarks/>
        public string PaymentAmount { get; set; }
        /// <remarks/>
        [XmlElement("SetCredit")]
        public SetCredit[] SetCredit { get; set; }
        /// <remarks/>
        public string DiscountAmount { get; set; }
        /// <remarks/>
        public DiscountAccountRef DiscountAccountRef { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AppliedToTxnAddTxnID {
        /// <remarks/>
        [XmlAttribute()]
        public string useMacro { get; set; }
        /// <remarks/>
        [XmlText()]
        public string Value { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AppliedToTxnMod {
        /// <remarks/>
        public string TxnID { get; set; }
        /// <remarks/>
        public string PaymentAmount { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AppliedToTxnRet {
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
        public decimal Amount { get; set; }
        /// <remarks/>
        public decimal DiscountAmount { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SetCredit {
        /// <remarks/>
        public SetCreditCreditTxnID CreditTxnID { get; set; }
        /// <remarks/>
        public string AppliedAmount { get; set; }
    }
}
