/*
 * Records a checkpoint token for each sync type of a sync request in MELVIVEX.SyncCheckpoint, with
 * an identity key and both timestamps set by the database.
 */
using FluentNHibernate.Mapping;
using System;

namespace Melvivex.Shadow.Dynamics.Domain
{
    public class SyncCheckpoint
    {
        public virtual int Id { get; set; }
        public virtual string SyncTypeCode { get; set; }
        public virtual int SyncRequestId { get; set; }
        public virtual long CheckpointToken { get; set; }
        public virtual DateTime CreatedDate { get; set; }
        public virtual DateTime ModifiedDate { get; set; }
    }

    public class SyncCheckpointMap : ClassMap<SyncCheckpoint>
    {
        public SyncCheckpointMap()
        {
            this.Schema("MELVIVEX");
            this.Id(x => x.Id).GeneratedBy.Identity();
            this.Table("SyncCheckpoint");

            Map(x => x.SyncRequestId);
            Map(x => x.SyncTypeCode);
            Map(x => x.CheckpointToken);
            // These are Generated.Always, so values assigned in code are ignored on save and
            // replaced by what the database returns.
            Map(x => x.CreatedDate).CustomSqlType("datetime").Generated.Always();
            Map(x => x.ModifiedDate).CustomSqlType("datetime").Generated.Always();
        }
    }
}
