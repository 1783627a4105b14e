namespace Melvivex.Shadow.Domain.Qb.XmlSchema {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public enum AccountType {
        
        /// <remarks/>
        AccountsPayable,
        
        /// <remarks/>
        AccountsReceivable,
        
        /// <remarks/>
        Bank,
        
        /// <remarks/>
        CostOfGoodsSold,
        
        /// <remarks/>
        CreditCard,
        
        /// <remarks/>
        Equity,
        
        /// <remarks/>
        Expense,
        
        /// <remarks/>
        FixedAsset,
        
        /// <remarks/>
        Income,
        
        /// <remarks/>
        LongTermLiability,
        
        /// <remarks/>
        NonPosting,
        
        /// <remarks/>
        OtherAsset,
        
        /// <remarks/>
        OtherCurrentAsset,
        
        /// <remarks/>
        OtherCurrentLiability,
        
        /// <remarks/>
        OtherExpense,
        
        /// <remarks/>
        OtherIncome,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public enum AccountTypeFilter {
        
        /// <remarks/>
        AccountsPayable,
        
        /// <remarks/>
        AccountsReceivable,
        
        /// <remarks/>
        AllowedFor1099,
        
        /// <remarks/>
        APAndSalesTax,
        
        /// <remarks/>
        APOrCreditCard,
        
        /// <remarks/>
        ARAndAP,
        
        /// <remarks/>
        Asset,
        
        /// <remarks/>
        BalanceSheet,
        
        /// <remarks/>
        Bank,
        
        /// <remarks/>
        BankAndARAndAPAndUF,
        
        /// <remarks/>
        BankAndUF,
        
        /// <remarks/>
        CostOfSales,
        
        /// <remarks/>
        CreditCard,
        
        /// <remarks/>
        CurrentAsset,
        
        /// <remarks/>
        CurrentAssetAndExpense,
        
        /// <remarks/>
        CurrentLiability,
        
        /// <remarks/>
        Equity,
        
        /// <remarks/>
        EquityAndIncomeAndExpense,
        
        /// <remarks/>
        ExpenseAndOtherExpense,
        
        /// <remarks/>
        FixedAsset,
        
        /// <remarks/>
        IncomeAndExpense,
        
        /// <remarks/>
        IncomeAndOtherIncome,
        
        /// <remarks/>
        Liability,
        
        /// <remarks/>
        LiabilityAndEquity,
        
        /// <remarks/>
        LongTermLiability,
        
        /// <remarks/>
        NonPosting,
        
        /// <remarks/>
        OrdinaryExpense,
        
        /// <remarks/>
        OrdinaryIncome,
        
        /// <remarks/>
        OrdinaryIncomeAndCOGS,
        
        /// <remarks/>
        OrdinaryIncomeAndExpense,
        
        /// <remarks/>
        OtherAsset,
        
        /// <remarks/>
        OtherCurrentAsset,
        
        /// <remarks/>
        OtherCurrentLiability,
        
        /// <remarks/>
        OtherExpense,
        
        /// <remarks/>
        OtherIncome,
        
        /// <remarks/>
        OtherIncomeOrExpense,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema=false)]
    public enum AccountQueryItemsType {
        
        /// <remarks/>
        AccountType,
        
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public enum AssignToObject {
        
        /// <remarks/>
        Account,
        
        /// <remarks/>
        ARRefundCreditCard,
        
        /// <remarks/>
        Bill,
        
        /// <remarks/>
        BillPaymentCheck,
        
        /// <remarks/>
        BillPaymentCreditCard,
        
        /// <remarks/>
        BuildAssembly,
        
        /// <remarks/>
        Charge,
        
        /// <remarks/>
        Check,
        
        /// <remarks/>
        Company,
        
        /// <remarks/>
        CreditCardCharge,
        
        /// <remarks/>
        CreditCardCredit,
        
        /// <remarks/>
        CreditMemo,
        
        /// <remarks/>
        Customer,
        
        /// <remarks/>
        Deposit,
        
        /// <remarks/>
        Employee,
        
        /// <remarks/>
        Estimate,
        
        /// <remarks/>
        InventoryAdjustment,
        
        /// <remarks/>
        Invoice,
        
        /// <remarks/>
        Item,
        
        /// <remarks/>
        ItemReceipt,
        
        /// <remarks/>
        JournalEntry,
        
        /// <remarks/>
        OtherName,
        
        /// <remarks/>
        PurchaseOrder,
        
        /// <remarks/>
        ReceivePayment,
        
        /// <remarks/>
        SalesOrder,
        
        /// <remarks/>
        SalesReceipt,
        
        /// <remarks/>
        SalesTaxPaymentCheck,
        
        /// <remarks/>
        Vendor,
        
        /// <remarks/>
        VendorCredit,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema=false)]
    public enum BillingRateQueryItemsType {
        
        /// <remarks/>
        FromModifiedDate,
        
        /// <remarks/>
        FullName,
        
        /// <remarks/>
        ItemRef,
        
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
    [System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema=false)]
    public enum BillingRatePerItemItemsType {
        
        /// <remarks/>
        AdjustBillingRateRelativeTo,
        
        /// <remarks/>
        AdjustPercentage,
        
        /// <remarks/>
        CustomRate,
        
        /// <remarks/>
        CustomRatePercent,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema=false)]
    public enum BuildAssemblyQueryItemsType {
        
        /// <remarks/>
        ItemFilter,
        
        /// <remarks/>
        MaxReturned,
        
        /// <remarks/>
        ModifiedDateRangeFilter,
        
        /// <remarks/>
        PendingStatus,
        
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
}
