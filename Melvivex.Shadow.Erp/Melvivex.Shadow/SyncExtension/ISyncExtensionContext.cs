/*
 * Receives the AvailableSyncExtension entries in one call.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.SyncExtension
{
    public interface ISyncExtensionContext
    {
        void SetAvailableExtensions(IEnumerable<AvailableSyncExtension> extensions);
    }
}
