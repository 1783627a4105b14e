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
    public partial class BillPaymentCheckAdd
    {

        private PayeeEntityRef payeeEntityRefField;

        private APAccountRef aPAccountRefField;

        private string txnDateField;

        private BankAccountRef bankAccountRefField;

        private string itemField;

        private ItemChoiceType18 itemElementNameField;

        private string memoField;

        private AppliedToTxnAdd[] appliedToTxnAddField;

        private string defMacroField;

        /// <remarks/>
        public PayeeEntityRef PayeeEntityRef
        {
            get
            {
                return this.payeeEntityRefField;
            }
            set
            {
                this.payeeEntityRefField = value;
            }
        }

        /// <remarks/>
        public APAccountRef APAccountRef
        {
            get
            {
                return this.aPAccountRefField;
            }
            set
            {
                this.aPAccountRefField = value;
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
        public BankAccountRef BankAccountRef
        {
            get
            {
                return this.bankAccountRefField;
            }
            set
            {
                this.bankAccountRefField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("IsToBePrinted", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("RefNumber", typeof(string))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public string Item
        {
            get
            {
                return this.itemField;
            }
            set
            {
                this.itemField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType18 ItemElementName
        {
            get
            {
                return this.itemElementNameField;
            }
            set
            {
                this.itemElementNameField = value;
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
        [System.Xml.Serialization.XmlElementAttribute("AppliedToTxnAdd")]
        public AppliedToTxnAdd[] AppliedToTxnAdd
        {
            get
            {
                return this.appliedToTxnAddField;
            }
            set
            {
                this.appliedToTxnAddField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string defMacro
        {
            get
            {
                return this.defMacroField;
            }
            set
            {
                this.defMacroField = value;
            }
        }
    }
}
