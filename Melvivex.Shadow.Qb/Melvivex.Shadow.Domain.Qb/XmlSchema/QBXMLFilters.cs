namespace Melvivex.Shadow.Domain.Qb.XmlSchema {
    using System;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class NameFilter {
        /// <remarks/>
        public MatchCriterion MatchCriterion { get; set; }
        /// <remarks/>
        public string Name { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class NameRangeFilter {
        /// <remarks/>
        public string FromName { get; set; }
        /// <remarks/>
        public string ToName { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TotalBalanceFilter {
        /// <remarks/>
        public string Operator { get; set; }
        /// <remarks/>
        public string Amount { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AccountFilter {
        /// <remarks/>
        [XmlElement("FullName", typeof(string))]
        [XmlElement("FullNameWithChildren", typeof(string))]
        [XmlElement("ListID", typeof(string))]
        [XmlElement("ListIDWithChildren", typeof(string))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items { get; set; }
        /// <remarks/>
        [XmlElement("ItemsElementName")]
        [XmlIgnore()]
        public EntityFilterItemsType[] ItemsElementName { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class EntityFilter {
        /// <remarks/>
        [XmlElement("FullName", typeof(string))]
        [XmlElement("FullNameWithChildren", typeof(string))]
        [XmlElement("ListID", typeof(string))]
        [XmlElement("ListIDWithChildren", typeof(string))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items { get; set; }
        /// <remarks/>
        [XmlElement("ItemsElementName")]
        [XmlIgnore()]
        public EntityFilterItemsType[] ItemsElementName { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ModifiedDateRangeFilter {
        /// <remarks/>
        public string FromModifiedDate { get; set; }
        /// <remarks/>
        public string ToModifiedDate { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TransactionDateRangeFilter {
        /// <remarks/>
        [XmlElement("DateMacro", typeof(string))]
        [XmlElement("FromTxnDate", typeof(string))]
        [XmlElement("ToTxnDate", typeof(string))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items { get; set; }
        /// <remarks/>
        [XmlElement("ItemsElementName")]
        [XmlIgnore()]
        public DateRangeFilterItemsType[] ItemsElementName { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RefNumberFilter {
        /// <remarks/>
        public MatchCriterion MatchCriterion { get; set; }
        /// <remarks/>
        public string RefNumber { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RefNumberRangeFilter {
        /// <remarks/>
        public string FromRefNumber { get; set; }
        /// <remarks/>
        public string ToRefNumber { get; set; }
    }
}
