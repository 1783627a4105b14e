/*
 * Defines a filter entry identified by the three-part key RefId, Name and EntityType, and the
 * NHibernate mappings for it and for the FilterSetting data contract. Equals and GetHashCode both
 * work from that same key, which keeps them consistent with the composite id that NHibernate uses
 * to match loaded instances. Both mappings mark their date columns as database-generated, so those
 * values are read back and never written.
 */
using FluentNHibernate.Mapping;

namespace Melvivex.Shadow.Dynamics.Domain
{
    public class FilteredEntity
    {
        public virtual string RefId { get; set; }
        public virtual string Name { get; set; }
        public virtual string EmailAddress { get; set; }
        public virtual string EntityType { get; set; }
        public virtual bool SyncEnabled { get; set; }
        public virtual bool SyncDocumentsEnabled { get; set; }
        public virtual string UserId { get; set; }
        public virtual System.DateTime CreatedDate { get; set; }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj is FilteredEntity)
            {
                var compareTo = obj as FilteredEntity;
                // String == compares by value, and two null key parts count as equal.
                return RefId == compareTo.RefId && Name == compareTo.Name && EntityType == compareTo.EntityType;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Null parts concatenate as empty strings, so this never throws. RefId "A" with Name
            // "BC" and RefId "AB" with Name "C" both give "ABC" plus the type, so they share a
            // hash, and Equals still tells them apart.
            return (RefId + Name + EntityType).GetHashCode();
        }
    }

    public class FilteredEntityMap : ClassMap<FilteredEntity>
    {
        public FilteredEntityMap()
        {
            // The three key columns here must stay the same as the fields compared in Equals.
            CompositeId()
                .KeyProperty(x => x.RefId).KeyProperty(x => x.Name)
                .KeyProperty(x => x.EntityType);
            Map(x => x.SyncEnabled);
            Map(x => x.SyncDocumentsEnabled);
            Map(x => x.UserId);
            Map(x=>x.EmailAddress);
            // Generated.Always keeps this column out of INSERT and UPDATE and reloads the database
            // value afterwards.
            Map(x => x.CreatedDate).CustomSqlType("datetime").Generated.Always();
        }
    }

    public class FilterSettingMap : ClassMap<Melvivex.Shadow.Core.Shadow.DataContract.FilterSetting>
    {
        public FilterSettingMap()
        {
            Schema("MELVIVEX");

            // Identity means the database assigns Id on insert.
            Id(x => x.Id).GeneratedBy.Identity();

            Table("FilterSetting");

            // CustomType stores the enum through NHibernate's enum type.
            Map(x => x.SettingType)
                .CustomType<Melvivex.Shadow.Core.Shadow.DataContract.FilterSettingType>();
            Map(x => x.SettingValue);
            Map(x => x.UserId);
            Map(x => x.VpUserId);
            Map(x => x.ModifiedDate).CustomSqlType("datetime").Generated.Always();
            Map(x => x.CreatedDate).CustomSqlType("datetime").Generated.Always();
        }
    }
}
