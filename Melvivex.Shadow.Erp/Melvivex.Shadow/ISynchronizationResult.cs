
/*
 * Flags describing one sync run: canceled, pending completion and errors.
 */
namespace Melvivex.Shadow
{
    public interface ISynchronizationResult
    {
        bool IsSyncCanceled { get; set; }
        bool IsSyncPendingCompletion { get; set; }
        bool HasErrors { get; set; }
    }
}
