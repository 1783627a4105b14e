namespace Melvivex.Shadow.Core.Shadow.DataContract
{
    /// <summary>
    /// The first eight members match SyncAgentFilterSettingType in order and value, so
    /// SyncPaymentCommand is 7 in both; DisplayOnlyMelvivexPaymentBatches at 8 has no counterpart.
    /// </summary>
    public enum FilterSettingType
    {
        SyncAP,
        SyncAPDown,
        SyncAR,
        SyncARDown,
        SyncNewAPVendors,
        SyncNewARCustomers,
        SyncBankAccount,
        SyncPaymentCommand,
        DisplayOnlyMelvivexPaymentBatches,
        SyncPaymentsDown,
        PaymentsOnly = DisplayOnlyMelvivexPaymentBatches
    }
}
