namespace Melvivex.Shadow.Domain.Qb.XmlSchema {
    using System;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class VendorAddRqType : RequestType {
        /// <remarks/>
        public VendorAdd VendorAdd { get; set; }
        /// <remarks/>
        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class VendorQueryRsType : QueryResponseType {
        /// <remarks/>
        [XmlElement("VendorRet")]
        public VendorRet[] VendorRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class VendorAddRsType : ResponseType {
        /// <remarks/>
        public VendorRet VendorRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class VendorRet : ListReturnType {
        /// <remarks/>
        public string CompanyName { get; set; }
        /// <remarks/>
        public string FirstName { get; set; }
        /// <remarks/>
        public string LastName { get; set; }
        /// <remarks/>
        public Address VendorAddress { get; set; }
        /// <remarks/>
        public string Phone { get; set; }
        /// <remarks/>
        public string Email { get; set; }
        /// <remarks/>
        public string Contact { get; set; }
        /// <remarks/>
        public string NameOnCheck { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class VendorAdd {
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
        public Address VendorAddress { get; set; }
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
        public string NameOnCheck { get; set; }
        /// <remarks/>
        public string AccountNumber { get; set; }
        /// <remarks/>
        public string Notes { get; set; }
        /// <remarks/>
        public string VendorTaxIdent { get; set; }
    }
}
