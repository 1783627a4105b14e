/*
 * Telemetry payload for a schema creation run: schema versions before and after, and the update
 * file names involved.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Adapter.Shared.Logging.TelemetryMessageBodies
{
    public class CreateDatabaseObjectsResultsMessageBody
    {
        public int InitialSchemaVersion { get; set; }

        public int FinalSchemaVersion { get; set; }

        public IList<string> UpdateFileNames { get; set; }
    }
}
