namespace Melvivex.Shadow.Domain.Qb.XmlSchema {
    using System;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class InvoiceQueryRqType : QueryRequestType {
        /// <remarks/>
        [XmlElement("AccountFilter", typeof(AccountFilter))]
        [XmlElement("EntityFilter", typeof(EntityFilter))]
        [XmlElement("MaxReturned", typeof(string), DataType="integer")]
        [XmlElement("ModifiedDateRangeFilter", typeof(ModifiedDateRangeFilter))]
        [XmlElement("PaidStatus", typeof(PaidStatus))]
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
        public DocumentItemsType[] ItemsElementName { get; set; }
        /// <remarks/>
        public bool IncludeLineItems { get; set; }
        /// <remarks/>
        public bool IncludeLinkedTxns { get; set; }
        /// <remarks/>
        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement { get; set; }
        /// <remarks/>
        [XmlAttribute()]
        public QueryRqTypeIterator iterator { get; set; }
        /// <remarks/>
        [XmlIgnore()]
        public bool iteratorSpecified { get; set; }
        /// <remarks/>
        [XmlAttribute()]
        public string iteratorID { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class InvoiceAddRqType : RequestType {
        /// <remarks/>
        public InvoiceAdd InvoiceAdd { get; set; }
        /// <remarks/>
        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class InvoiceQueryRsType : QueryResponseType {
        /// <remarks/>
        [XmlElement("InvoiceRet")]
        public InvoiceRet[] InvoiceRet { get; set; }
        /// <remarks/>
        [XmlAttribute()]
        public string iteratorRemainingCount { get; set; }
        /// <remarks/>
        [XmlAttribute()]
        public string iteratorID { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class InvoiceAddRsType : ResponseType {
        /// <remarks/>
        public InvoiceRet InvoiceRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class InvoiceRet : TransactionReturnType {
        /// <remarks/>
        public CustomerRef CustomerRef { get; set; }
        /// <remarks/>
        public ARAccountRef ARAccountRef { get; set; }
        /// <remarks/>
        public TemplateRef TemplateRef { get; set; }
        /// <remarks/>
        [XmlElement(DataType="date")]
        public DateTime TxnDate { get; set; }
        /// <remarks/>
        public string RefNumber { get; set; }
        /// <remarks/>
        public Address ShipAddress { get; set; }
        /// <remarks/>
        public string PONumber { get; set; }
        /// <remarks/>
        public TermsRef TermsRef { get; set; }
        /// <remarks/>
        [XmlElement(DataType="date")]
        public DateTime DueDate { get; set; }
        /// <remarks/>
        public ShipMethodRef ShipMethodRef { get; set; }
        /// <remarks/>
        public decimal Subtotal { get; set; }
        /// <remarks/>
        public ItemSalesTaxRef ItemSalesTaxRef { get; set; }
        /// <remarks/>
        public decimal SalesTaxTotal { get; set; }
        /// <remarks/>
        public string Memo { get; set; }
        /// <remarks/>
        [XmlElement("LinkedTxn")]
        public LinkedTxn[] LinkedTxn { get; set; }
        /// <remarks/>
        public decimal AppliedAmount { get; set; }
        /// <remarks/>
        public decimal BalanceRemaining { get; set; }
        /// <remarks/>
        [XmlElement("InvoiceLineRet")]
        public InvoiceLineRet[] Lines { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class InvoiceLineRet {
        /// <remarks/>
        public ItemRef ItemRef { get; set; }
        /// <remarks/>
        public string Desc { get; set; }
        /// <remarks/>
        public decimal? Quantity { get; set; }
        /// <remarks/>
        public decimal? Rate { get; set; }
        /// <remarks/>
        public decimal? Amount { get; set; }
        /// <remarks/>
        public SalesTaxCodeRef SalesTaxCodeRef { get; set; }
        /// <remarks/>
        [XmlIgnore()]
        public bool IsTaxable { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class InvoiceAdd {
        /// <remarks/>
        public CustomerRef CustomerRef { get; set; }
        /// <remarks/>
        public ClassRef ClassRef { get; set; }
        /// <remarks/>
        public ARAccountRef ARAccountRef { get; set; }
        /// <remarks/>
        public TemplateRef TemplateRef { get; set; }
        /// <remarks/>
        public string TxnDate { get; set; }
        /// <remarks/>
        public string RefNumber { get; set; }
        /// <remarks/>
        public Address BillAddress { get; set; }
        /// <remarks/>
        public Address ShipAddress { get; set; }
        /// <remarks/>
        public string IsPending { get; set; }
        /// <remarks/>
        public string PONumber { get; set; }
        /// <remarks/>
        public TermsRef TermsRef { get; set; }
        /// <remarks/>
        public string DueDate { get; set; }
        /// <remarks/>
        public SalesRepRef SalesRepRef { get; set; }
        /// <remarks/>
        public string FOB { get; set; }
        /// <remarks/>
        public string ShipDate { get; set; }
        /// <remarks/>
        public ShipMethodRef ShipMethodRef { get; set; }
        /// <remarks/>
        public ItemSalesTaxRef ItemSalesTaxRef { get; set; }
        /// <remarks/>
        public string Memo { get; set; }
        /// <remarks/>
        public CustomerMsgRef CustomerMsgRef { get; set; }
        /// <remarks/>
        public string IsToBePrinted { get; set; }
        /// <remarks/>
        public string IsToBeEmailed { get; set; }
        /// <remarks/>
        public string IsTaxIncluded { get; set; }
        /// <remarks/>
        public CustomerSalesTaxCodeRef CustomerSalesTaxCodeRef { get; set; }
        /// <remarks/>
        public string Other { get; set; }
        /// <remarks/>
        [XmlElement("InvoiceLineAdd", typeof(InvoiceLineAdd))]
        public object[] Items { get; set; }
        /// <remarks/>
        [XmlAttribute()]
        public string defMacro { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class InvoiceLineAdd {
        /// <remarks/>
        public ItemRef ItemRef { get; set; }
        /// <remarks/>
        public string Desc { get; set; }
        /// <remarks/>
        public decimal Quantity { get; set; }
        /// <remarks/>
        public string UnitOfMeasure { get; set; }
        /// <remarks/>
        [XmlElement("Rate", typeof(string))]
        [XmlElement("RatePercent", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }
        /// <remarks/>
        [XmlIgnore()]
        public ItemChoiceType ItemElementName { get; set; }
        /// <remarks/>
        public ClassRef ClassRef { get; set; }
        /// <remarks/>
        public decimal Amount { get; set; }
        /// <remarks/>
        public string ServiceDate { get; set; }
        /// <remarks/>
        public SalesTaxCodeRef SalesTaxCodeRef { get; set; }
        /// <remarks/>
        public bool IsTaxable { get; set; }
        /// <remarks/>
        [XmlIgnore()]
        public bool IsTaxableSpecified { get; set; }
        /// <remarks/>
        public OverrideItemAccountRef OverrideItemAccountRef { get; set; }
        /// <remarks/>
        public string Other1 { get; set; }
        /// <remarks/>
        public string Other2 { get; set; }
        /// <remarks/>
        public decimal TaxAmount { get; set; }
        /// <remarks/>
        [XmlAttribute()]
        public string defMacro { get; set; }
    }
}
