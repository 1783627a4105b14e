/*
 * Lets a handler report whether it serves a sync into GP.
 */
namespace Melvivex.Shadow.Dynamics.Handlers
{
    public interface IHandleSyncToGp
    {
        bool IsSyncToGp { get; }
    }
}
