/*
 * Status choices for filtering payments; All is the first member and so has the value zero.
 */
namespace Melvivex.Shadow.Adapter.Shared.MelvivexDataAccess
{
    public enum PaymentsStatusFilter
    {
        All,
        Unapplied,
        Pending,
        OnHold,
        Sent,
        Void,
        Scheduled,
        AllButPending
    }
}
