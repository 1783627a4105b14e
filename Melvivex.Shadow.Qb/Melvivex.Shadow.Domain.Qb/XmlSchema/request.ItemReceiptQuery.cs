using System.Xml.Serialization;

namespace Melvivex.Shadow.Domain.Qb.XmlSchema
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ItemReceiptQueryRqType : QueryRequestType
    {

        private object[] itemsField;

        private TxnQueryItemsType[] itemsElementNameField;

        private string includeLineItemsField;

        private string includeLinkedTxnsField;

        private string[] includeRetElementField;

        private string[] ownerIDField;

        private QueryRqTypeIterator iteratorField;

        private bool iteratorFieldSpecified;

        private string iteratorIDField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("AccountFilter", typeof(AccountFilter))]
        [System.Xml.Serialization.XmlElementAttribute("EntityFilter", typeof(EntityFilter))]
        [System.Xml.Serialization.XmlElementAttribute("MaxReturned", typeof(string), DataType = "integer")]
        [System.Xml.Serialization.XmlElementAttribute("ModifiedDateRangeFilter", typeof(ModifiedDateRangeFilter))]
        [System.Xml.Serialization.XmlElementAttribute("RefNumber", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("RefNumberCaseSensitive", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("RefNumberFilter", typeof(RefNumberFilter))]
        [System.Xml.Serialization.XmlElementAttribute("RefNumberRangeFilter", typeof(RefNumberRangeFilter))]
        [System.Xml.Serialization.XmlElementAttribute("TxnDateRangeFilter", typeof(TransactionDateRangeFilter))]
        [System.Xml.Serialization.XmlElementAttribute("TxnID", typeof(string))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public TxnQueryItemsType[] ItemsElementName
        {
            get
            {
                return this.itemsElementNameField;
            }
            set
            {
                this.itemsElementNameField = value;
            }
        }

        /// <remarks/>
        public string IncludeLineItems
        {
            get
            {
                return this.includeLineItemsField;
            }
            set
            {
                this.includeLineItemsField = value;
            }
        }

        /// <remarks/>
        public string IncludeLinkedTxns
        {
            get
            {
                return this.includeLinkedTxnsField;
            }
            set
            {
                this.includeLinkedTxnsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("IncludeRetElement")]
        public string[] IncludeRetElement
        {
            get
            {
                return this.includeRetElementField;
            }
            set
            {
                this.includeRetElementField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("OwnerID")]
        public string[] OwnerID
        {
            get
            {
                return this.ownerIDField;
            }
            set
            {
                this.ownerIDField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public QueryRqTypeIterator iterator
        {
            get
            {
                return this.iteratorField;
            }
            set
            {
                this.iteratorField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool iteratorSpecified
        {
            get
            {
                return this.iteratorFieldSpecified;
            }
            set
            {
                this.iteratorFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string iteratorID
        {
            get
            {
                return this.iteratorIDField;
            }
            set
            {
                this.iteratorIDField = value;
            }
        }
    }
}
