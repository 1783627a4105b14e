/*
 * Values are implicit and start at 0, so SyncAP is 0 and SyncPaymentCommand is 7; reordering
 * shifts every later value.
 */
namespace Melvivex.Shadow.DataContract
{
    public enum SyncAgentFilterSettingType
    {
        SyncAP,
        SyncAPDown,
        SyncAR,
        SyncARDown,
        SyncNewAPVendors,
        SyncNewARCustomers,
        SyncBankAccount,
        SyncPaymentCommand
    }
}
