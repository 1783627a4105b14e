/*
 * Sync request stages, passed to status updates and request lookups.
 */
namespace Melvivex.Shadow.Dynamics.Domain
{
    public enum RestApiCode
    {
        Created,
        GetStatus,
        GetResults,
        Complete
    }
}
