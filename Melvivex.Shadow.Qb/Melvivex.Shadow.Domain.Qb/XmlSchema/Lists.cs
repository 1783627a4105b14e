namespace Melvivex.Shadow.Domain.Qb.XmlSchema {
    using System;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SalesTaxCodeQueryRqType : QueryRequestType {
        /// <remarks/>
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
        public ListQueryFilterItemsType[] ItemsElementName { get; set; }
        /// <remarks/>
        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SalesTaxCodeQueryRsType : QueryResponseType {
        /// <remarks/>
        [XmlElement("SalesTaxCodeRet")]
        public SalesTaxCodeRet[] SalesTaxCodeRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SalesTaxCodeRet : ListReturnType {
        /// <remarks/>
        public bool IsTaxable { get; set; }
        /// <remarks/>
        public string Desc { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ItemSalesTaxQueryRqType : QueryRequestType {
        /// <remarks/>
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
        public ListQueryFilterItemsType[] ItemsElementName { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ItemSalesTaxQueryRsType : QueryResponseType {
        /// <remarks/>
        [XmlElement("ItemSalesTaxRet")]
        public ItemSalesTaxRet[] ItemSalesTaxRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ItemSalesTaxRet : ListReturnType {
        /// <remarks/>
        public string ItemDesc { get; set; }
        /// <remarks/>
        public decimal TaxRate { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ItemSalesTaxGroupQueryRqType : QueryRequestType {
        /// <remarks/>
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
        public ListQueryFilterItemsType[] ItemsElementName { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ItemSalesTaxGroupQueryRsType : QueryResponseType {
        /// <remarks/>
        [XmlElement("ItemSalesTaxGroupRet")]
        public ItemSalesTaxGroupRet[] ItemSalesTaxGroupRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ItemSalesTaxGroupRet : ListReturnType {
        /// <remarks/>
        public string ItemDesc { get; set; }
        /// <remarks/>
        [XmlElement("ItemSalesTaxRef")]
        public ItemSalesTaxRef[] ItemSalesTaxRef { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ItemQueryRqType : QueryRequestType {
        /// <remarks/>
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
        public ListQueryFilterItemsType[] ItemsElementName { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ItemQueryRsType : QueryResponseType {
        /// <remarks/>
        [XmlElement("ItemServiceRet", typeof(ItemServiceRet))]
        [XmlElement("ItemNonInventoryRet", typeof(ItemNonInventoryRet))]
        [XmlElement("ItemOtherChargeRet", typeof(ItemOtherChargeRet))]
        [XmlElement("ItemInventoryRet", typeof(ItemInventoryRet))]
        [XmlElement("ItemInventoryAssemblyRet", typeof(ItemInventoryAssemblyRet))]
        [XmlElement("ItemFixedAssetRet", typeof(ItemFixedAssetRet))]
        [XmlElement("ItemGroupRet", typeof(ItemGroupRet))]
        public object[] Items { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ItemServiceRet : ListReturnType {
        /// <remarks/>
        public SalesTaxCodeRef SalesTaxCodeRef { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ItemNonInventoryRet : ListReturnType {
        /// <remarks/>
        public SalesTaxCodeRef SalesTaxCodeRef { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ItemOtherChargeRet : ListReturnType {
        /// <remarks/>
        public SalesTaxCodeRef SalesTaxCodeRef { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ItemInventoryRet : ListReturnType {
        /// <remarks/>
        public SalesTaxCodeRef SalesTaxCodeRef { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ItemInventoryAssemblyRet : ListReturnType {
        /// <remarks/>
        public SalesTaxCodeRef SalesTaxCodeRef { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ItemFixedAssetRet : ListReturnType {
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ItemGroupRet : ListReturnType {
        /// <remarks/>
        public string ItemDesc { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ClassQueryRsType : QueryResponseType {
        /// <remarks/>
        [XmlElement("ClassRet")]
        public ClassRet[] ClassRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ClassRet : ListReturnType {
        /// <remarks/>
        public ParentRef ParentRef { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TermsQueryRsType : QueryResponseType {
        /// <remarks/>
        [XmlElement("StandardTermsRet", typeof(StandardTermsRet))]
        [XmlElement("DateDrivenTermsRet", typeof(DateDrivenTermsRet))]
        public object[] Items { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class StandardTermsRet : ListReturnType {
        /// <remarks/>
        public int StdDueDays { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class DateDrivenTermsRet : ListReturnType {
        /// <remarks/>
        public int DayOfMonthDue { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class UnitOfMeasureSetQueryRqType : QueryRequestType {
        /// <remarks/>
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
        public ListQueryFilterItemsType[] ItemsElementName { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class UnitOfMeasureSetQueryRsType : QueryResponseType {
        /// <remarks/>
        [XmlElement("UnitOfMeasureSetRet")]
        public UnitOfMeasureSetRet[] UnitOfMeasureSetRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class UnitOfMeasureSetRet : ListReturnType {
        /// <remarks/>
        public string UnitOfMeasureType { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PreferencesQueryRqType : QueryRequestType {
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PreferencesQueryRsType : ResponseType {
        /// <remarks/>
        public PreferencesRet PreferencesRet { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PreferencesRet {
        /// <remarks/>
        public SalesTaxPreferences SalesTaxPreferences { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SalesTaxPreferences {
        /// <remarks/>
        public DefaultItemSalesTaxRef DefaultItemSalesTaxRef { get; set; }
        /// <remarks/>
        public DefaultTaxableSalesTaxCodeRef DefaultTaxableSalesTaxCodeRef { get; set; }
        /// <remarks/>
        public DefaultNonTaxableSalesTaxCodeRef DefaultNonTaxableSalesTaxCodeRef { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class DefaultItemSalesTaxRef : ReferenceType {
    }
}
