using System.Xml.Serialization;

namespace Melvivex.Shadow.Domain.Qb.XmlSchema
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class PurchaseOrderMod
    {

        private PurchaseOrderModTxnID txnIDField;

        private string editSequenceField;

        private VendorRef vendorRefField;

        private ClassRef classRefField;

        private ShipToEntityRef shipToEntityRefField;

        private TemplateRef templateRefField;

        private string txnDateField;

        private string refNumberField;

        private Address vendorAddressField;

        private Address shipAddressField;

        private TermsRef termsRefField;

        private string dueDateField;

        private string expectedDateField;

        private ShipMethodRef shipMethodRefField;

        private string fOBField;

        private string isManuallyClosedField;

        private string memoField;

        private string vendorMsgField;

        private string isToBePrintedField;

        private string isToBeEmailedField;

        private string isTaxIncludedField;

        private SalesTaxCodeRef salesTaxCodeRefField;

        private string other1Field;

        private string other2Field;

        private object[] itemsField;

        /// <remarks/>
        public PurchaseOrderModTxnID TxnID
        {
            get
            {
                return this.txnIDField;
            }
            set
            {
                this.txnIDField = value;
            }
        }

        /// <remarks/>
        public string EditSequence
        {
            get
            {
                return this.editSequenceField;
            }
            set
            {
                this.editSequenceField = value;
            }
        }

        /// <remarks/>
        public VendorRef VendorRef
        {
            get
            {
                return this.vendorRefField;
            }
            set
            {
                this.vendorRefField = value;
            }
        }

        /// <remarks/>
        public ClassRef ClassRef
        {
            get
            {
                return this.classRefField;
            }
            set
            {
                this.classRefField = value;
            }
        }

        /// <remarks/>
        public ShipToEntityRef ShipToEntityRef
        {
            get
            {
                return this.shipToEntityRefField;
            }
            set
            {
                this.shipToEntityRefField = value;
            }
        }

        /// <remarks/>
        public TemplateRef TemplateRef
        {
            get
            {
                return this.templateRefField;
            }
            set
            {
                this.templateRefField = value;
            }
        }

        /// <remarks/>
        public string TxnDate
        {
            get
            {
                return this.txnDateField;
            }
            set
            {
                this.txnDateField = value;
            }
        }

        /// <remarks/>
        public string RefNumber
        {
            get
            {
                return this.refNumberField;
            }
            set
            {
                this.refNumberField = value;
            }
        }

        /// <remarks/>
        public Address VendorAddress
        {
            get
            {
                return this.vendorAddressField;
            }
            set
            {
                this.vendorAddressField = value;
            }
        }

        /// <remarks/>
        public Address ShipAddress
        {
            get
            {
                return this.shipAddressField;
            }
            set
            {
                this.shipAddressField = value;
            }
        }

        /// <remarks/>
        public TermsRef TermsRef
        {
            get
            {
                return this.termsRefField;
            }
            set
            {
                this.termsRefField = value;
            }
        }

        /// <remarks/>
        public string DueDate
        {
            get
            {
                return this.dueDateField;
            }
            set
            {
                this.dueDateField = value;
            }
        }

        /// <remarks/>
        public string ExpectedDate
        {
            get
            {
                return this.expectedDateField;
            }
            set
            {
                this.expectedDateField = value;
            }
        }

        /// <remarks/>
        public ShipMethodRef ShipMethodRef
        {
            get
            {
                return this.shipMethodRefField;
            }
            set
            {
                this.shipMethodRefField = value;
            }
        }

        /// <remarks/>
        public string FOB
        {
            get
            {
                return this.fOBField;
            }
            set
            {
                this.fOBField = value;
            }
        }

        /// <remarks/>
        public string IsManuallyClosed
        {
            get
            {
                return this.isManuallyClosedField;
            }
            set
            {
                this.isManuallyClosedField = value;
            }
        }

        /// <remarks/>
        public string Memo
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
        public string VendorMsg
        {
            get
            {
                return this.vendorMsgField;
            }
            set
            {
                this.vendorMsgField = value;
            }
        }

        /// <remarks/>
        public string IsToBePrinted
        {
            get
            {
                return this.isToBePrintedField;
            }
            set
            {
                this.isToBePrintedField = value;
            }
        }

        /// <remarks/>
        public string IsToBeEmailed
        {
            get
            {
                return this.isToBeEmailedField;
            }
            set
            {
                this.isToBeEmailedField = value;
            }
        }

        /// <remarks/>
        public string IsTaxIncluded
        {
            get
            {
                return this.isTaxIncludedField;
            }
            set
            {
                this.isTaxIncludedField = value;
            }
        }

        /// <remarks/>
        public SalesTaxCodeRef SalesTaxCodeRef
        {
            get
            {
                return this.salesTaxCodeRefField;
            }
            set
            {
                this.salesTaxCodeRefField = value;
            }
        }

        /// <remarks/>
        public string Other1
        {
            get
            {
                return this.other1Field;
            }
            set
            {
                this.other1Field = value;
            }
        }

        /// <remarks/>
        public string Other2
        {
            get
            {
                return this.other2Field;
            }
            set
            {
                this.other2Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("PurchaseOrderLineGroupMod", typeof(PurchaseOrderLineGroupMod))]
        [System.Xml.Serialization.XmlElementAttribute("PurchaseOrderLineMod", typeof(PurchaseOrderLineMod))]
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
    }
}
