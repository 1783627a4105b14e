/*
 * Status query for a bulk sync session by id, and a result type that carries a session id with
 * completion and error flags; both flags start false.
 */
using System;

namespace DORSANO.Sync.Contracts
{
    public class TransportSyncSessionStatusRequest
    {
        public Guid BulkSyncSessionId { get; set; }

        public TransportSyncSessionStatusRequest()
        {

        }
    }

    public class TransportSyncSessionStatusResult
    {
        public Guid BulkSyncSessionId { get; set; }

        public bool IsComplete { get; set; }

        public bool HasErrors { get; set; }

        public TransportSyncSessionStatusResult()
        {

        }
    }
}
