/*
 * Carries the counts and flags for one sync type within one sync request: total, succeeded and
 * failed items, error flags, and links to the payload and the processed file. The nested map marks
 * the class read-only and keys it on SyncType plus SyncRequestId, and Equals and GetHashCode use
 * the same pair.
 */
using FluentNHibernate.Mapping;
using System;
using Melvivex.Shadow.Dynamics.Enums;

namespace Melvivex.Shadow.Dynamics.Domain
{
    [Serializable]
    public class GPSyncResult
    {
        public virtual int SyncRequestId { get; set; }
        public virtual string CompanyDB { get; set; }
        public virtual SyncDirection Direction { get; set; }
        public virtual string SyncType { get; set; }
        public virtual int Total { get; set; }
        public virtual int Success { get; set; }
        public virtual int Failed { get; set; }
        public virtual bool HasData { get; set; }
        public virtual bool HasPayloadError { get; set; }
        public virtual bool HasProcessError { get; set; }
        public virtual string PayloadLink { get; set; }
        public virtual string ProcessedFileLink { get; set; }

        public class GPSyncResultMap : ClassMap<GPSyncResult>
        {
            public GPSyncResultMap()
            {
                // ReadOnly makes NHibernate issue no updates for these rows, so changes to loaded
                // instances are not written back.
                this.ReadOnly();
                this.CompositeId()
                        .KeyProperty(x => x.SyncType)
                        .KeyProperty(x => x.SyncRequestId);
                Map(x => x.CompanyDB);
                // Direction has no CustomType here, unlike SyncRequestArtifact, so the default
                // enum handling applies.
                Map(x => x.Direction);
                Map(x => x.Total);
                Map(x => x.Success);
                Map(x => x.Failed);
                Map(x => x.HasData);
                Map(x => x.HasPayloadError);
                Map(x => x.HasProcessError);
                Map(x => x.PayloadLink);
                Map(x => x.ProcessedFileLink);
            }
        }

        public override bool Equals(object obj)
        {
            if (this == obj) return true;

            if(obj is GPSyncResult)
            {
                var item = obj as GPSyncResult;
                return this.SyncType == item.SyncType && this.SyncRequestId == item.SyncRequestId;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // The key pair is joined into one string before hashing. For example, SyncType
            // "Vendor" with SyncRequestId 12 hashes as "Vendor12", and a null SyncType still
            // concatenates without throwing.
            return (this.SyncType+SyncRequestId).GetHashCode();
        }
    }
}
