/*
 * Records the UTC time at which a sync ran and that sync's type, with both members marked for
 * data-contract serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Melvivex.Shadow.Domain.Sync
{
    [DataContract]
    public class SyncWorkflowTimestamp
    {
        public SyncWorkflowTimestamp(DateTime utcSyncTime, SyncType syncType)
        {
            UtcSyncTime = utcSyncTime;
            SyncType = syncType;
        }

        [DataMember]
        public DateTime UtcSyncTime { get; set; }
        [DataMember]
        public SyncType SyncType { get; set; }
    }
}
