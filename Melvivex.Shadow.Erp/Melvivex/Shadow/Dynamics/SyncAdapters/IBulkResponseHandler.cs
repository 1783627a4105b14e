/*
 * Processes a bulk sync response from the request context that carries its state.
 */
using Melvivex.Shadow.Dynamics.Contracts;

namespace Melvivex.Shadow.Dynamics.SyncAdapters
{
    public interface IBulkResponseHandler
    {
        void ProcessBulkSyncResponse(
            Handlers.GPBulkSyncRequestContext syncRequestContext);
    }
}
