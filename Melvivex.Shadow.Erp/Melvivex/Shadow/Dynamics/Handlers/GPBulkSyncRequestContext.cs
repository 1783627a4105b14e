/*
 * Holds the state for one bulk sync request: its id, current option, start time, chunk ids, and a
 * flag for processing a previous session.
 */
using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Dynamics.Handlers
{
    public class GPBulkSyncRequestContext
    {
        public GPBulkSyncRequestContext()
        {
            // ChunkIds starts as an empty list, so callers can add ids without first checking for
            // null.
            ChunkIds = new List<int>();
        }

        public bool IsProcessingPreviousSession { get; set; }
        public int SyncRequestId { get; set; }
        public SyncOptionsEnum CurrentOption { get; set; }
        public DateTime SyncBeginTime { get; set; }
        public List<int> ChunkIds { get; set; }
    }
}
