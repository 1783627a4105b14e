/*
 * Plain data holder that pairs a sync type name with the permissions found missing for it.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Adapter.Shared.Logging.TelemetryMessageBodies
{
    public class MissingSyncPermissionsMessageBody
    {
        public string SyncType { get; set; }
        public IEnumerable<string> MissingPermissions { get; set; }
    }
}
