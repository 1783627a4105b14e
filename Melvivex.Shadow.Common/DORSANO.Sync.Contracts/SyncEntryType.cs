/*
 * Kinds of entry the sync handles, numbered from zero in declaration order; where a Description
 * attribute is present, it gives readable text for that member.
 */
using System.ComponentModel;

namespace DORSANO.Sync.Contracts
{
    /// <summary>
    /// Members count up by one from zero, so they don't combine as bit flags.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    public enum SyncEntryType
    {
        GLAccount = 0
        , [Description("Class")] ClassItem
        , Terms
        , [Description("Unit of Measure Set")] UnitOfMeasureSet
        , [Description("Item")] InventoryItem
        , Template
        , Customer
        , Vendor
        , Receivable
        , [Description("Customer Payment")] CustomerPayment
        , Bill
        , [Description("Bill Payment")] VendorPayment
        , [Description("Fee Payment")] FeePayment
        , [Description("Payment Command")] PaymentCommand
        , [Description("Bank Account")] BankAccount
    }
}
