namespace Melvivex.Shadow.Domain.Qb.XmlSchema {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class QBXML {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("QBXMLMsgsRq", typeof(QBXMLMsgsRq))]
        [System.Xml.Serialization.XmlElementAttribute("QBXMLMsgsRs", typeof(QBXMLMsgsRs))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items { get; set; }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public MessageItemsType[] ItemsElementName { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class QBXMLMsgsRq {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("AccountAddRq", typeof(AccountAddRqType))]
        [System.Xml.Serialization.XmlElementAttribute("AccountModRq", typeof(AccountModRqType))]
        [System.Xml.Serialization.XmlElementAttribute("AccountQueryRq", typeof(AccountQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("BillAddRq", typeof(BillAddRqType))]
        [System.Xml.Serialization.XmlElementAttribute("BillPaymentCheckAddRq", typeof(BillPaymentCheckAddRqType))]
        [System.Xml.Serialization.XmlElementAttribute("BillPaymentCheckModRq", typeof(BillPaymentCheckModRqType))]
        [System.Xml.Serialization.XmlElementAttribute("BillPaymentCheckQueryRq", typeof(BillPaymentCheckQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("BillPaymentCreditCardAddRq", typeof(BillPaymentCreditCardAddRqType))]
        [System.Xml.Serialization.XmlElementAttribute("BillPaymentCreditCardQueryRq", typeof(BillPaymentCreditCardQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("BillQueryRq", typeof(BillQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("CheckAddRq", typeof(CheckAddRqType))]
        [System.Xml.Serialization.XmlElementAttribute("CheckModRq", typeof(CheckModRqType))]
        [System.Xml.Serialization.XmlElementAttribute("CheckQueryRq", typeof(CheckQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("ClassQueryRq", typeof(ClassQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("CompanyActivityQueryRq", typeof(CompanyActivityQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("CompanyQueryRq", typeof(CompanyQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("CreditMemoAddRq", typeof(CreditMemoAddRqType))]
        [System.Xml.Serialization.XmlElementAttribute("CreditMemoQueryRq", typeof(CreditMemoQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("CustomerAddRq", typeof(CustomerAddRqType))]
        [System.Xml.Serialization.XmlElementAttribute("CustomerMsgQueryRq", typeof(CustomerMsgQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("CustomerQueryRq", typeof(CustomerQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("CustomerTypeQueryRq", typeof(CustomerTypeQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("DataExtAddRq", typeof(DataExtAddRqType))]
        [System.Xml.Serialization.XmlElementAttribute("DataExtDefAddRq", typeof(DataExtDefAddRqType))]
        [System.Xml.Serialization.XmlElementAttribute("DataExtDefQueryRq", typeof(DataExtDefQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("DataExtModRq", typeof(DataExtModRqType))]
        [System.Xml.Serialization.XmlElementAttribute("DateDrivenTermsQueryRq", typeof(DateDrivenTermsQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("EntityQueryRq", typeof(EntityQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("HostQueryRq", typeof(HostQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("InvoiceAddRq", typeof(InvoiceAddRqType))]
        [System.Xml.Serialization.XmlElementAttribute("InvoiceQueryRq", typeof(InvoiceQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("ItemQueryRq", typeof(ItemQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("ItemReceiptQueryRq", typeof(ItemReceiptQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("ItemSalesTaxGroupQueryRq", typeof(ItemSalesTaxGroupQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("ItemSalesTaxQueryRq", typeof(ItemSalesTaxQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("JobTypeQueryRq", typeof(JobTypeQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("PreferencesQueryRq", typeof(PreferencesQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("PurchaseOrderQueryRq", typeof(PurchaseOrderQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("ReceivePaymentAddRq", typeof(ReceivePaymentAddRqType))]
        [System.Xml.Serialization.XmlElementAttribute("ReceivePaymentModRq", typeof(ReceivePaymentModRqType))]
        [System.Xml.Serialization.XmlElementAttribute("ReceivePaymentQueryRq", typeof(ReceivePaymentQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("SalesRepQueryRq", typeof(SalesRepQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("SalesTaxCodeQueryRq", typeof(SalesTaxCodeQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("StandardTermsQueryRq", typeof(StandardTermsQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("TermsQueryRq", typeof(TermsQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("UnitOfMeasureSetQueryRq", typeof(UnitOfMeasureSetQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("VendorAddRq", typeof(VendorAddRqType))]
        [System.Xml.Serialization.XmlElementAttribute("VendorCreditAddRq", typeof(VendorCreditAddRqType))]
        [System.Xml.Serialization.XmlElementAttribute("VendorCreditQueryRq", typeof(VendorCreditQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("VendorQueryRq", typeof(VendorQueryRqType))]
        [System.Xml.Serialization.XmlElementAttribute("VendorTypeQueryRq", typeof(VendorTypeQueryRqType))]
        public RequestType[] Items { get; set; }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public QBXMLMsgsRqOnError onError { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum QBXMLMsgsRqOnError {
        /// <remarks/>
        stopOnError,
        /// <remarks/>
        continueOnError,
        /// <remarks/>
        rollbackOnError,
    }
}
