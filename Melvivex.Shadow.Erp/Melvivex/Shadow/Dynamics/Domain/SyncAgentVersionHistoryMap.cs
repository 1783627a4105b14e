using FluentNHibernate.Mapping;
using System;

namespace Melvivex.Shadow.Dynamics.Domain
{
    /// <summary>
    /// Maps the agent version history table in the MELVIVEX schema; the key is an identity column
    /// assigned by the database.
    /// </summary>
    public class SyncAgentVersionHistoryMap : ClassMap<SyncAgentVersionHistory>
    {
        public SyncAgentVersionHistoryMap()
        {
            this.Schema("MELVIVEX");
            this.Id(x => x.Id).GeneratedBy.Identity();
            this.Table("SyncAgentVersionHistory");

            Map(x => x.Version);
            // The database fills this column; NHibernate never writes it and reads it back after
            // each insert and update.
            Map(x => x.UpdatedDate).CustomSqlType("datetime").Generated.Always();
            Map(x => x.UpdatedBy);
        }
    }
}
