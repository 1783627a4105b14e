/*
 * Describes one sync run, with its user, option, file path and completion flag, stored in
 * MELVIVEX.SyncRequest under a database-assigned Id.
 */
using FluentNHibernate.Mapping;
using System;

namespace Melvivex.Shadow.Dynamics.Domain
{
    public class SyncRequest
    {
        public virtual int Id { get; set; }
        public virtual string SyncUser { get; set; }
        public virtual SyncOptionsEnum SyncOption { get; set; }
        public virtual DateTime SyncBegin { get; set; }
        public virtual string SyncFilePath { get; set; }
        public virtual bool IsCompleted { get; set; }
        public virtual DateTime ModifiedDate { get; set; }
    }

    public class SyncRequestMap : ClassMap<SyncRequest>
    {
        public SyncRequestMap()
        {
            this.Schema("MELVIVEX");
            this.Id(x => x.Id).GeneratedBy.Identity();
            this.Table("SyncRequest");

            Map(x => x.SyncUser);
            Map(x => x.SyncOption).CustomType<SyncOptionsEnum>();
            // SyncBegin is Generated.Always, so the start time is read back from the database
            // after each insert or update, and a value set in code is not saved.
            Map(x => x.SyncBegin).CustomSqlType("datetime").Generated.Always();
            Map(x => x.ModifiedDate).CustomSqlType("datetime").Generated.Always();
            Map(x => x.SyncFilePath);
            Map(x => x.IsCompleted);
        }
    }
}
