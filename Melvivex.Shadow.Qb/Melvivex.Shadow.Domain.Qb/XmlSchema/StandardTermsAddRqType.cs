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
    public class StandardTermsAddRqType {
        
        /// <remarks/>
        public StandardTermsAdd StandardTermsAdd {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttribute()]
        public string requestID {
            get;
            set;
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class StandardTermsAdd {
        
        /// <remarks/>
        public string Name
        {
            get;
            set;
        }

        /// <remarks/>
        public string IsActive
        {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElement(DataType="integer")]
        public string StdDueDays
        {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElement(DataType="integer")]
        public string StdDiscountDays
        {
            get;
            set;
        }
        
        /// <remarks/>
        public string DiscountPct
        {
            get;
            set;
        }
    }
}
