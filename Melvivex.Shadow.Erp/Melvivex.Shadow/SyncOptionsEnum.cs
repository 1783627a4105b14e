/*
 * Maps each sync area to a number from 1 to 6, with a lowercase Description text that all aliases
 * of that area share.
 */
namespace Melvivex.Shadow
{
    using System.ComponentModel;

    /// <summary>
    /// The kinds of sync a user can choose. Callers name one option by several spellings; each
    /// spelling of an option has the option's value.
    /// </summary>
    public enum SyncOptionsEnum
    {
        /// <summary>
        /// Because aliases share a value, ToString on the value 1 returns one of these names with
        /// no guarantee of which, so compare values or read the Description rather than the name.
        /// </summary>
        [Description("payables")]
        Payables = 1,
        [Description("payables")]
        AccountsPayable = Payables,
        [Description("payables")]
        Payable = Payables,
        [Description("payables")]
        CreatePayable = Payables,
        [Description("payables")]
        SyncOptionPayables = Payables,
        /// <summary>
        /// One, Two and Three mirror the numeric values 1, 2 and 3.
        /// </summary>
        [Description("payables")]
        One = Payables,

        [Description("receivables")]
        Receivables = 2,
        [Description("receivables")]
        AccountsReceivable = Receivables,
        [Description("receivables")]
        Receivable = Receivables,
        [Description("receivables")]
        CreateReceivable = Receivables,
        [Description("receivables")]
        SyncOptionReceivables = Receivables,
        [Description("receivables")]
        Two = Receivables,

        [Description("payments")]
        Payments = 3,
        [Description("payments")]
        Payment = Payments,
        [Description("payments")]
        CreatePayment = Payments,
        [Description("payments")]
        SyncOptionPayment = Payments,
        [Description("payments")]
        PaymentCommands = Payments,
        [Description("payments")]
        Three = Payments,

        /// <summary>
        /// Vendors has a single alias, and Customers has none.
        /// </summary>
        [Description("vendors")]
        Vendors = 4,
        [Description("vendors")]
        SyncVendors = Vendors,

        [Description("customers")]
        Customers = 5,

        /// <summary>
        /// MelvivexToErp is the only option whose description does not match its own member name.
        /// </summary>
        [Description("invoices from vendors")]
        MelvivexToErp = 6
    }
}
