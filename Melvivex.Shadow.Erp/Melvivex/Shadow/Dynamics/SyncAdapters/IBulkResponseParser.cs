/*
 * Parses a bulk payload from a stream plus its text, for one sync request.
 */
using System.IO;

namespace Melvivex.Shadow.Dynamics.SyncAdapters
{
    public interface IBulkResponseParser
    {
        void ParsePayload(Stream payload, string payloadValue, int syncRequestId);
    }
}
