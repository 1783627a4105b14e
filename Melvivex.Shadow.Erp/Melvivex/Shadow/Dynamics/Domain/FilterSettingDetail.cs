/*
 * Defines a row of per-entity sync flags tied to an entity type, an entity key and two user ids,
 * and maps it to MELVIVEX.FilterSettingDetail with an identity key and both timestamps filled by
 * the database.
 */
using FluentNHibernate.Mapping;
using System;

namespace Melvivex.Shadow.Dynamics.Domain
{
    public class FilterSettingDetail:ErpDomainBase
    {
        public virtual DateTime CreatedDate { get; set; }
        public virtual string EntityKey { get; set; }
        public virtual string EntityType { get; set; }
        public virtual int Id { get; set; }
        public virtual bool SyncEnabled { get; set; }
        public virtual bool SyncDocumentsEnabled { get; set; }
        public virtual string UserId { get; set; }
        public virtual string MelvivexUserId { get; set; }
    }

    public class FilterSettingDetailMap : ClassMap<FilterSettingDetail>
    {
        public FilterSettingDetailMap()
        {
            this.Schema("MELVIVEX");
            this.Id(x => x.Id).GeneratedBy.Identity();
            this.Table("FilterSettingDetail");

            Map(x => x.EntityType);
            Map(x => x.EntityKey);
            Map(x => x.SyncEnabled);
            Map(x => x.SyncDocumentsEnabled);
            Map(x => x.UserId);
            // The property name differs from the column, so SQL written against this table must
            // use VPUserId.
            Map(x => x.MelvivexUserId).Column("VPUserId");
            Map(x => x.CreatedDate).CustomSqlType("datetime").Generated.Always();
            // ModifiedDate is not declared on this class, so it is inherited from ErpDomainBase.
            Map(x => x.ModifiedDate).CustomSqlType("datetime").Generated.Always();
        }
    }
}
