using System.Xml.Serialization;

namespace Melvivex.Shadow.Domain.Qb.XmlSchema
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BillPaymentCheckModRqType : RequestType
    {

        private BillPaymentCheckMod billPaymentCheckModField;

        private string[] includeRetElementField;

        /// <remarks/>
        public BillPaymentCheckMod BillPaymentCheckMod
        {
            get
            {
                return this.billPaymentCheckModField;
            }
            set
            {
                this.billPaymentCheckModField = value;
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
