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
    public class CustomerMsgQueryRqType : QueryRequestType {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElement("ActiveStatus", typeof(ActiveStatus))]
        [System.Xml.Serialization.XmlElement("FromModifiedDate", typeof(string))]
        [System.Xml.Serialization.XmlElement("FullName", typeof(string))]
        [System.Xml.Serialization.XmlElement("ListID", typeof(string))]
        [System.Xml.Serialization.XmlElement("MaxReturned", typeof(string), DataType="integer")]
        [System.Xml.Serialization.XmlElement("NameFilter", typeof(NameFilter))]
        [System.Xml.Serialization.XmlElement("NameRangeFilter", typeof(NameRangeFilter))]
        [System.Xml.Serialization.XmlElement("ToModifiedDate", typeof(string))]
        [System.Xml.Serialization.XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElement("ItemsElementName")]
        [System.Xml.Serialization.XmlIgnore()]
        public ListQueryFilterItemsType[] ItemsElementName {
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
