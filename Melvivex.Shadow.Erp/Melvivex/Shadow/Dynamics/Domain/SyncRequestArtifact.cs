/*
 * Stores the payload and processing result of one sync step for a request in
 * MELVIVEX.SyncRequestArtifact under an identity key. Each row also records the direction, the
 * user and machine, and three outcome flags, and the creation and modification times are read back
 * from the database.
 */
using FluentNHibernate.Mapping;
using System;
using Melvivex.Shadow.Dynamics.Enums;

namespace Melvivex.Shadow.Dynamics.Domain
{
    public class SyncRequestArtifact
    {
        public virtual int Id { get; set; }
        public virtual int SyncRequestId { get; set; }
        public virtual string SyncType { get; set; }
        public virtual SyncDirection Direction { get; set; }
        public virtual string SyncUser { get; set; }
        public virtual string MachineName { get; set; }
        public virtual string Payload { get; set; }
        public virtual string ProcessResult { get; set; }
        public virtual bool HasData { get; set; }
        public virtual bool HasPayloadError { get; set; }
        public virtual bool HasProcessError { get; set; }
        public virtual DateTime CreatedDate { get; set; }
        public virtual DateTime ModifiedDate { get; set; }
    }

    public class SyncRequestArtifactMap : ClassMap<SyncRequestArtifact>
    {
        public SyncRequestArtifactMap()
        {
            this.Schema("MELVIVEX");
            this.Table("SyncRequestArtifact");
            this.Id(x => x.Id).GeneratedBy.Identity();

            Map(x => x.SyncRequestId);
            Map(x => x.SyncType);
            // Direction uses CustomType here, while GPSyncResult maps the same enum with a plain
            // Map.
            Map(x => x.Direction).CustomType<SyncDirection>();
            Map(x => x.SyncUser);
            Map(x => x.MachineName);
            Map(x => x.Payload);
            Map(x => x.ProcessResult);
            Map(x => x.HasData);
            Map(x => x.HasPayloadError);
            Map(x => x.HasProcessError);
            // Generated.Always keeps these timestamps out of inserts and updates and refreshes
            // them from the database after each.
            Map(x => x.CreatedDate).CustomSqlType("datetime").Generated.Always();
            Map(x => x.ModifiedDate).CustomSqlType("datetime").Generated.Always();
        }
    }
}
