using System.Xml.Serialization;

namespace Melvivex.Shadow.Domain.Qb.XmlSchema
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class VendorCreditAddRqType : RequestType
    {

        private VendorCreditAdd vendorCreditAddField;

        private string[] includeRetElementField;

        /// <remarks/>
        public VendorCreditAdd VendorCreditAdd
        {
            get
            {
                return this.vendorCreditAddField;
            }
            set
            {
                this.vendorCreditAddField = value;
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
    }
}
