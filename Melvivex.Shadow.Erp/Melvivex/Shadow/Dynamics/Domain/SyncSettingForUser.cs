/*
 * Stores a named setting value for one user, identified by both VpUserId and UserId, in
 * MELVIVEX.SyncSettingForUser under an identity key.
 */
using FluentNHibernate.Mapping;
using System;

namespace Melvivex.Shadow.Dynamics.Domain
{
    public class SyncSettingForUser
    {
        public virtual int Id { get; set; }
        public virtual string VpUserId { get; set; }
        public virtual string UserId { get; set; }
        public virtual string Name { get; set; }
        public virtual string Value { get; set; }
        public virtual string Description { get; set; }
        public virtual DateTime CreatedDate { get; set; }
        public virtual DateTime ModifiedDate { get; set; }
    }

    public class SyncSettingForUserMap : ClassMap<SyncSettingForUser>
    {
        public SyncSettingForUserMap()
        {
            this.Schema("MELVIVEX");
            this.Id(x => x.Id).GeneratedBy.Identity();
            this.Table("SyncSettingForUser");

            Map(x => x.VpUserId);
            Map(x => x.UserId);
            Map(x => x.Name);
            Map(x => x.Value);
            Map(x => x.Description);
            // Generated.Always keeps both dates out of inserts and updates, and the database
            // values are read back after each one.
            Map(x => x.ModifiedDate).CustomSqlType("datetime").Generated.Always();
            Map(x => x.CreatedDate).CustomSqlType("datetime").Generated.Always();
        }
    }
}
