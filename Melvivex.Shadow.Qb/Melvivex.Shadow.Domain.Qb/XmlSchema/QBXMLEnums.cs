namespace Melvivex.Shadow.Domain.Qb.XmlSchema {
    using System;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [XmlType(AnonymousType=true)]
    public enum ActiveStatus {

        /// <remarks/>
        ActiveOnly,

        /// <remarks/>
        InactiveOnly,

        /// <remarks/>
        All,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [XmlType(AnonymousType=true)]
    public enum PaidStatus {

        /// <remarks/>
        All,

        /// <remarks/>
        PaidOnly,

        /// <remarks/>
        NotPaidOnly,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [XmlType(AnonymousType=true)]
    public enum MatchCriterion {

        /// <remarks/>
        StartsWith,

        /// <remarks/>
        Contains,

        /// <remarks/>
        EndsWith,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [XmlType(AnonymousType=true)]
    public enum QueryRqTypeIterator {

        /// <remarks/>
        Start,

        /// <remarks/>
        Continue,

        /// <remarks/>
        Stop,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [XmlType(AnonymousType=true)]
    public enum QueryRequestTypeMetadata {

        /// <remarks/>
        [XmlEnum("NoMetaData")]
        NoMetadata,

        /// <remarks/>
        MetaDataOnly,

        /// <remarks/>
        MetaDataAndResponseData,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [XmlType(AnonymousType=true)]
    public enum BillableStatus {

        /// <remarks/>
        Billable,

        /// <remarks/>
        NotBillable,

        /// <remarks/>
        HasBeenBilled,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [XmlType(AnonymousType=true)]
    public enum TxnType {

        /// <remarks/>
        Bill,

        /// <remarks/>
        BillPaymentCheck,

        /// <remarks/>
        BillPaymentCreditCard,

        /// <remarks/>
        Check,

        /// <remarks/>
        CreditMemo,

        /// <remarks/>
        Invoice,

        /// <remarks/>
        ReceivePayment,

        /// <remarks/>
        VendorCredit,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [XmlType(IncludeInSchema=false)]
    public enum MessageItemsType {

        /// <remarks/>
        QBXMLMsgsRq,

        /// <remarks/>
        QBXMLMsgsRs,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [XmlType(IncludeInSchema=false)]
    public enum CompanyQueryItemsType {

        /// <remarks/>
        ActiveStatus,

        /// <remarks/>
        FromModifiedDate,

        /// <remarks/>
        FullName,

        /// <remarks/>
        ListID,

        /// <remarks/>
        MaxReturned,

        /// <remarks/>
        NameFilter,

        /// <remarks/>
        NameRangeFilter,

        /// <remarks/>
        ToModifiedDate,

        /// <remarks/>
        TotalBalanceFilter,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [XmlType(IncludeInSchema=false)]
    public enum ListQueryFilterItemsType {

        /// <remarks/>
        ActiveStatus,

        /// <remarks/>
        FromModifiedDate,

        /// <remarks/>
        FullName,

        /// <remarks/>
        ListID,

        /// <remarks/>
        MaxReturned,

        /// <remarks/>
        NameFilter,

        /// <remarks/>
        NameRangeFilter,

        /// <remarks/>
        ToModifiedDate,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [XmlType(IncludeInSchema=false)]
    public enum TxnQueryItemsType {

        /// <remarks/>
        AccountFilter,

        /// <remarks/>
        EntityFilter,

        /// <remarks/>
        MaxReturned,

        /// <remarks/>
        ModifiedDateRangeFilter,

        /// <remarks/>
        RefNumber,

        /// <remarks/>
        RefNumberCaseSensitive,

        /// <remarks/>
        RefNumberFilter,

        /// <remarks/>
        RefNumberRangeFilter,

        /// <remarks/>
        TxnDateRangeFilter,

        /// <remarks/>
        TxnID,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [XmlType(IncludeInSchema=false)]
    public enum DocumentItemsType {

        /// <remarks/>
        AccountFilter,

        /// <remarks/>
        EntityFilter,

        /// <remarks/>
        MaxReturned,

        /// <remarks/>
        ModifiedDateRangeFilter,

        /// <remarks/>
        PaidStatus,

        /// <remarks/>
        RefNumber,

        /// <remarks/>
        RefNumberCaseSensitive,

        /// <remarks/>
        RefNumberFilter,

        /// <remarks/>
        RefNumberRangeFilter,

        /// <remarks/>
        TxnDateRangeFilter,

        /// <remarks/>
        TxnID,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [XmlType(IncludeInSchema=false)]
    public enum EntityFilterItemsType {

        /// <remarks/>
        FullName,

        /// <remarks/>
        FullNameWithChildren,

        /// <remarks/>
        ListID,

        /// <remarks/>
        ListIDWithChildren,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [XmlType(IncludeInSchema=false)]
    public enum DateRangeFilterItemsType {

        /// <remarks/>
        DateMacro,

        /// <remarks/>
        FromTxnDate,

        /// <remarks/>
        ToTxnDate,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [XmlType(IncludeInSchema=false)]
    public enum ItemChoiceType {

        /// <remarks/>
        Rate,

        /// <remarks/>
        RatePercent,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [XmlType(IncludeInSchema=false)]
    public enum ItemChoiceType18 {

        /// <remarks/>
        IsToBePrinted,

        /// <remarks/>
        RefNumber,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [XmlType(IncludeInSchema=false)]
    public enum ItemChoiceType19 {

        /// <remarks/>
        IsToBePrinted,

        /// <remarks/>
        RefNumber,
    }
}
