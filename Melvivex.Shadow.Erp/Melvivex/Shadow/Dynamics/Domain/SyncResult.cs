/*
 * Records the outcome of handling one queue item for a sync request, with its type code, result
 * and error id. It maps to MELVIVEX.SyncResult with a database identity key, and equality and
 * hashing depend only on that key.
 */
using System;
using FluentNHibernate.Mapping;

namespace Melvivex.Shadow.Dynamics.Domain
{
    public class SyncResult
    {
        public virtual int Id { get; set; }
        public virtual string SyncTypeCode { get; set; }
        public virtual int SyncRequestId { get; set; }
        public virtual int QueueId { get; set; }
        public virtual int Result { get; set; }
        public virtual int SyncErrorId { get; set; }
        public virtual DateTime CreatedDate { get; set; }

        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }
            if (obj is SyncResult)
            {
                var object2 = (SyncResult)obj;
                // Before an insert assigns an identity, Id is 0, so every unsaved instance
                // compares equal to every other and they all share hash 0.
                return this.Id == object2.Id;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return this.Id;
        }
    }

    public class SyncResultMap : ClassMap<SyncResult>
    {
        public SyncResultMap()
        {
            Schema("MELVIVEX");
            Id(x => x.Id).GeneratedBy.Identity();
            Table("SyncResult");
            Map(x => x.SyncTypeCode);
            Map(x => x.SyncRequestId);
            Map(x => x.QueueId);
            Map(x => x.Result);
            Map(x => x.SyncErrorId);
            // The database fills in CreatedDate, and NHibernate re-reads it after the insert
            // instead of writing it.
            Map(x => x.CreatedDate).CustomSqlType("datetime").Generated.Always();
        }
    }
}
