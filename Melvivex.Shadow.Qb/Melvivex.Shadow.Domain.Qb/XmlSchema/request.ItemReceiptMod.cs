using System.Xml.Serialization;

namespace Melvivex.Shadow.Domain.Qb.XmlSchema
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ItemReceiptModRqType
    {

        private ItemReceiptMod itemReceiptModField;

        private string[] includeRetElementField;

        private string requestIDField;

        /// <remarks/>
        public ItemReceiptMod ItemReceiptMod
        {
            get
            {
                return this.itemReceiptModField;
            }
            set
            {
                this.itemReceiptModField = value;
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
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string requestID
        {
            get
            {
                return this.requestIDField;
            }
            set
            {
                this.requestIDField = value;
            }
        }
    }
}
