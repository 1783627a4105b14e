/*
 * Invoice sync states with explicit values; None is zero, the default.
 */
namespace DORSANO.Sync.Contracts
{
    public enum SyncInvoiceStatus
    {
        None = 0
        , InReview = 1
        , Approved = 2
        , Void = 3
    }
}
