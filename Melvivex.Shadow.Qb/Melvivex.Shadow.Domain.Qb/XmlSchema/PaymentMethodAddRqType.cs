namespace Melvivex.Shadow.Domain.Qb.XmlSchema {
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class PaymentMethodAddRqType : RequestType {
        
        /// <remarks/>
        public PaymentMethodAdd PaymentMethodAdd {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement {
            get;
            set;
        }
    }
}
