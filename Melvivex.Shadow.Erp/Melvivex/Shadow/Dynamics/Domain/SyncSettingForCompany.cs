/*
 * Stores one named setting value with a description and the id of the user who last changed it, in
 * MELVIVEX.SyncSettingForCompany under an identity key.
 */
using FluentNHibernate.Mapping;
using System;

namespace Melvivex.Shadow.Dynamics.Domain
{
    public class SyncSettingForCompany
    {
        public virtual int Id { get; set; }
        public virtual string Name { get; set; }
        public virtual string Value { get; set; }
        public virtual string Description { get; set; }
        public virtual string ModifiedByVpUserId { get; set; }
        public virtual DateTime CreatedDate { get; set; }
        public virtual DateTime ModifiedDate { get; set; }
    }

    public class SyncSettingForCompanyMap : ClassMap<SyncSettingForCompany>
    {
        public SyncSettingForCompanyMap()
        {
            this.Schema("MELVIVEX");
            this.Id(x => x.Id).GeneratedBy.Identity();
            this.Table("SyncSettingForCompany");

            Map(x => x.Name);
            Map(x => x.Value);
            Map(x => x.Description);
            Map(x => x.ModifiedByVpUserId);
            // Both timestamps are Generated.Always, so they are left out of writes and reloaded
            // from the database afterwards.
            Map(x => x.ModifiedDate).CustomSqlType("datetime").Generated.Always();
            Map(x => x.CreatedDate).CustomSqlType("datetime").Generated.Always();
        }
    }
}
