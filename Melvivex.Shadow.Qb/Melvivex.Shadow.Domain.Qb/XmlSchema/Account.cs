namespace Melvivex.Shadow.Domain.Qb.XmlSchema {
    using System;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AccountQueryRqType : QueryRequestType {
        /// <remarks/>
        [XmlElement("AccountType", typeof(AccountType))]
        [XmlElement("ActiveStatus", typeof(ActiveStatus))]
        [XmlElement("FromModifiedDate", typeof(string))]
        [XmlElement("FullName", typeof(string))]
        [XmlElement("ListID", typeof(string))]
        [XmlElement("MaxReturned", typeof(string), DataType="integer")]
        [XmlElement("NameFilter", typeof(NameFilter))]
        [XmlElement("NameRangeFilter", typeof(NameRangeFilter))]
        [XmlElement("ToModifiedDate", typeof(string))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items { get; set; }
        /// <remarks/>
        [XmlElement("ItemsElementName")]
        [XmlIgnore()]
        public AccountQueryItemsType[] ItemsElementName { get; set; }
        /// <remarks/>
        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AccountAddRqType : RequestType {
        /// <remarks/>
        public AccountAdd AccountAdd { get; set; }
        /// <remarks/>
        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AccountModRqType : RequestType {
        /// <remarks/>
        public AccountMod AccountMod { get; set; }
        /// <remarks/>
        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AccountQueryRsType : QueryResponseType {
        /// <remarks/>
        [XmlElement("AccountRet")]
        public AccountRet[] AccountRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AccountAddRsType : ResponseType {
        /// <remarks/>
        public AccountRet AccountRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AccountModRsType : ResponseType {
        /// <remarks/>
        public AccountRet AccountRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AccountRet : ListReturnType {
        /// <remarks/>
        public ParentRef ParentRef { get; set; }
        /// <remarks/>
        public string Sublevel { get; set; }
        /// <remarks/>
        public AccountType AccountType { get; set; }
        /// <remarks/>
        public string AccountNumber { get; set; }
        /// <remarks/>
        public string Desc { get; set; }
        /// <remarks/>
        public decimal Balance { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AccountAdd {
        /// <remarks/>
        public string Name { get; set; }
        /// <remarks/>
        public string IsActive { get; set; }
        /// <remarks/>
        public ParentRef ParentRef { get; set; }
        /// <remarks/>
        public AccountType AccountType { get; set; }
        /// <remarks/>
        public string AccountNumber { get; set; }
        /// <remarks/>
        public string Desc { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AccountMod {
        /// <remarks/>
        public string ListID { get; set; }
        /// <remarks/>
        public string EditSequence { get; set; }
        /// <remarks/>
        public string Name { get; set; }
        /// <remarks/>
        public string IsActive { get; set; }
        /// <remarks/>
        public ParentRef ParentRef { get; set; }
    }
}
