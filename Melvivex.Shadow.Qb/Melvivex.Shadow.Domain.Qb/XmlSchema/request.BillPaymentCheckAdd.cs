using System.Xml.Serialization;

namespace Melvivex.Shadow.Domain.Qb.XmlSchema
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BillPaymentCheckAddRqType : RequestType
    {

        private BillPaymentCheckAdd billPaymentCheckAddField;

        private string[] includeRetElementField;

        /// <remarks/>
        public BillPaymentCheckAdd BillPaymentCheckAdd
        {
            get
            {
                return this.billPaymentCheckAddField;
            }
            set
            {
                this.billPaymentCheckAddField = value;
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
