/*
 * Maps rows of MELVIVEX.SchemaHistory, each recording a version string and who applied it.
 */
using System;
using FluentNHibernate.Mapping;

namespace Melvivex.Shadow.Dynamics.Domain
{
    public class SchemaHistory
    {
        public virtual int Id { get; set; }
        public virtual string Version { get; set; }
        public virtual string UpdatedBy { get; set; }
        public virtual DateTime UpdatedDate { get; set; }
    }

    public class SchemaHistoryMap : ClassMap<SchemaHistory>
    {
        public SchemaHistoryMap()
        {
            Schema("MELVIVEX");
            Id(x => x.Id).GeneratedBy.Identity();
            Table("SchemaHistory");
            Map(x => x.Version);
            Map(x => x.UpdatedBy);
            // Generated.Always leaves UpdatedDate out of inserts and updates and re-reads it after
            // each write, so the database supplies the value and any value set in code is not
            // saved.
            Map(x => x.UpdatedDate).CustomSqlType("datetime").Generated.Always();
        }
    }
}
