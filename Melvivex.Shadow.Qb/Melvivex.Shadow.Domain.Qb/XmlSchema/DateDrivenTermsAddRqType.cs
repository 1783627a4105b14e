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
    public class DateDrivenTermsAddRqType {
        
        /// <remarks/>
        public DateDrivenTermsAdd DateDrivenTermsAdd {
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
    public class DateDrivenTermsAdd {
        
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
        public string DayOfMonthDue
        {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElement(DataType="integer")]
        public string DueNextMonthDays
        {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElement(DataType="integer")]
        public string DiscountDayOfMonth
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
