namespace Melvivex.Shadow.Domain.Qb.XmlSchema {
    using System;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CustomerQueryRqType : QueryRequestType {
        /// <remarks/>
        [XmlElement("ActiveStatus", typeof(ActiveStatus))]
        [XmlElement("FromModifiedDate", typeof(DateTime))]
        [XmlElement("FullName", typeof(string))]
        [XmlElement("ListID", typeof(string))]
        [XmlElement("MaxReturned", typeof(string), DataType="integer")]
        [XmlElement("NameFilter", typeof(NameFilter))]
        [XmlElement("NameRangeFilter", typeof(NameRangeFilter))]
        [XmlElement("ToModifiedDate", typeof(DateTime))]
        [XmlElement("TotalBalanceFilter", typeof(TotalBalanceFilter))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items { get; set; }
        /// <remarks/>
        [XmlElement("ItemsElementName")]
        [XmlIgnore()]
        public CompanyQueryItemsType[] ItemsElementName { get; set; }
        /// <remarks/>
        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CustomerAddRqType : RequestType {
        /// <remarks/>
        public CustomerAdd CustomerAdd { get; set; }
        /// <remarks/>
        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CustomerQueryRsType : QueryResponseType {
        /// <remarks/>
        [XmlElement("CustomerRet")]
        public CustomerRet[] CustomerRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CustomerAddRsType : ResponseType {
        /// <remarks/>
        public CustomerRet CustomerRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CustomerRet : ListReturnType {
        /// <remarks/>
        public ParentRef ParentRef { get; set; }
        /// <remarks/>
        public string Sublevel { get; set; }
        /// <remarks/>
        public string CompanyName { get; set; }
        /// <remarks/>
        public string FirstName { get; set; }
        /// <remarks/>
        public string LastName { get; set; }
        /// <remarks/>
        public Address BillAddress { get; set; }
        /// <remarks/>
        public Address ShipAddress { get; set; }
        /// <remarks/>
        public string Phone { get; set; }
        /// <remarks/>
        public string Email { get; set; }
        /// <remarks/>
        [XmlIgnore()]
        public bool Malformed { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CustomerAdd {
        /// <remarks/>
        public string Name { get; set; }
        /// <remarks/>
        public string CompanyName { get; set; }
        /// <remarks/>
        public string Salutation { get; set; }
        /// <remarks/>
        public string FirstName { get; set; }
        /// <remarks/>
        public string MiddleName { get; set; }
        /// <remarks/>
        public string LastName { get; set; }
        /// <remarks/>
        public Address BillAddress { get; set; }
        /// <remarks/>
        public string Phone { get; set; }
        /// <remarks/>
        public string AltPhone { get; set; }
        /// <remarks/>
        public string Fax { get; set; }
        /// <remarks/>
        public string Email { get; set; }
        /// <remarks/>
        public string Contact { get; set; }
        /// <remarks/>
        public string AccountNumber { get; set; }
        /// <remarks/>
        public string Notes { get; set; }
    }
}
