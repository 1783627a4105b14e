using System.Collections.Generic;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Handlers;

namespace Melvivex.Shadow.Dynamics.SyncAdapters
{
    /// <summary>
    /// Splits a sync into several requests so each stays under the service's size limit.
    /// </summary>
    public interface ISyncRequestProvider
    {
        /// <summary>
        ///     Returns a collection of chunked requests to bypass the size limitations enforced by Melvivex
        /// </summary>
        /// <returns></returns>
        List<request> GetRequestChunks(SyncOption selectedOption,
            GPBulkSyncRequestContext syncRequestContext);
    }
}
