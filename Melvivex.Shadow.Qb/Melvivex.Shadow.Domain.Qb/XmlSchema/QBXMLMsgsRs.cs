namespace Melvivex.Shadow.Domain.Qb.XmlSchema {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class QBXMLMsgsRs {
        
        #region Properties
        
        [System.Xml.Serialization.XmlElementAttribute("AccountAddRs", typeof(AccountAddRsType))]
        [System.Xml.Serialization.XmlElementAttribute("AccountModRs", typeof(AccountModRsType))]
        [System.Xml.Serialization.XmlElementAttribute("AccountQueryRs", typeof(AccountQueryRsType))]
        [System.Xml.Serialization.XmlElementAttribute("BillAddRs", typeof(BillAddRsType))]
        [System.Xml.Serialization.XmlElementAttribute("BillPaymentCheckAddRs", typeof(BillPaymentCheckAddRsType))]
        [System.Xml.Serialization.XmlElementAttribute("BillPaymentCheckModRs", typeof(BillPaymentCheckModRsType))]
        [System.Xml.Serialization.XmlElementAttribute("BillPaymentCheckQueryRs", typeof(BillPaymentCheckQueryRsType))]
        [System.Xml.Serialization.XmlElementAttribute("BillPaymentCreditCardAddRs", typeof(BillPaymentCreditCardAddRsType))]
        [System.Xml.Serialization.XmlElementAttribute("BillPaymentCreditCardQueryRs", typeof(BillPaymentCreditCardQueryRsType))]
        [System.Xml.Serialization.XmlElementAttribute("BillQueryRs", typeof(BillQueryRsType))]
        [System.Xml.Serialization.XmlElementAttribute("CheckAddRs", typeof(CheckAddRsType))]
        [System.Xml.Serialization.XmlElementAttribute("CheckModRs", typeof(CheckModRsType))]
        [System.Xml.Serialization.XmlElementAttribute("CheckQueryRs", typeof(CheckQueryRsType))]
        [System.Xml.Serialization.XmlElementAttribute("ClassQueryRs", typeof(ClassQueryRsType))]
        [System.Xml.Serialization.XmlElementAttribute("CompanyActivityQueryRs", typeof(CompanyActivityQueryRsType))]
        [System.Xml.Serialization.XmlElementAttribute("CompanyQueryRs", typeof(CompanyQueryRsType))]
        [System.Xml.Serialization.XmlElementAttribute("CreditMemoAddRs", typeof(CreditMemoAddRsType))]
        [System.Xml.Serialization.XmlElementAttribute("CreditMemoQueryRs", typeof(CreditMemoQueryRsType))]
        [System.Xml.Serialization.XmlElementAttribute("CustomerAddRs", typeof(CustomerAddRsType))]
        [System.Xml.Serialization.XmlElementAttribute("CustomerQueryRs", typeof(CustomerQueryRsType))]
        [System.Xml.Serialization.XmlElementAttribute("DataExtAddRs", typeof(DataExtAddRsType))]
        [System.Xml.Serialization.XmlElementAttribute("DataExtDefAddRs", typeof(DataExtDefAddRsType))]
        [System.Xml.Serialization.XmlElementAttribute("DataExtDefQueryRs", typeof(DataExtDefQueryRsType))]
        [System.Xml.Serialization.XmlElementAttribute("DataExtModRs", typeof(DataExtModRsType))]
        [System.Xml.Serialization.XmlElementAttribute("HostQueryRs", typeof(HostQueryRsType))]
        [System.Xml.Serialization.XmlElementAttribute("InvoiceAddRs", typeof(InvoiceAddRsType))]
        [System.Xml.Serialization.XmlElementAttribute("InvoiceQueryRs", typeof(InvoiceQueryRsType))]
        [System.Xml.Serialization.XmlElementAttribute("ItemQueryRs", typeof(ItemQueryRsType))]
        [System.Xml.Serialization.XmlElementAttribute("ItemSalesTaxGroupQueryRs", typeof(ItemSalesTaxGroupQueryRsType))]
        [System.Xml.Serialization.XmlElementAttribute("ItemSalesTaxQueryRs", typeof(ItemSalesTaxQueryRsType))]
        [System.Xml.Serialization.XmlElementAttribute("PreferencesQueryRs", typeof(PreferencesQueryRsType))]
        [System.Xml.Serialization.XmlElementAttribute("ReceivePaymentAddRs", typeof(ReceivePaymentAddRsType))]
        [System.Xml.Serialization.XmlElementAttribute("ReceivePaymentModRs", typeof(ReceivePaymentModRsType))]
        [System.Xml.Serialization.XmlElementAttribute("ReceivePaymentQueryRs", typeof(ReceivePaymentQueryRsType))]
        [System.Xml.Serialization.XmlElementAttribute("SalesTaxCodeQueryRs", typeof(SalesTaxCodeQueryRsType))]
        [System.Xml.Serialization.XmlElementAttribute("TermsQueryRs", typeof(TermsQueryRsType))]
        [System.Xml.Serialization.XmlElementAttribute("UnitOfMeasureSetQueryRs", typeof(UnitOfMeasureSetQueryRsType))]
        [System.Xml.Serialization.XmlElementAttribute("VendorAddRs", typeof(VendorAddRsType))]
        [System.Xml.Serialization.XmlElementAttribute("VendorCreditAddRs", typeof(VendorCreditAddRsType))]
        [System.Xml.Serialization.XmlElementAttribute("VendorCreditQueryRs", typeof(VendorCreditQueryRsType))]
        [System.Xml.Serialization.XmlElementAttribute("VendorQueryRs", typeof(VendorQueryRsType))]
        public object[] Items {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("newMessageSetID")]
        public string NewMessageSetId {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("messageSetStatusCode", DataType="integer")]
        public string MessageSetStatusCode {
            get;
            set;
        }
        
        #endregion
    }
}
