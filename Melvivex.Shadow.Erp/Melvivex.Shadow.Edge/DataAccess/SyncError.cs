/*
 * Records one sync failure, tied to a sync log and to the outbound row by table name, id and
 * reference id, with an error comment and the owning organization. SyncErrorMap binds each
 * property to a column named through TableMap.
 */
using FluentNHibernate.Mapping;
using System.Data.SqlTypes;
using System.Xml.Serialization;

namespace Melvivex.Shadow.Edge.DataAccess
{
    public class SyncError : EntityBase
    {
        public virtual long OrganizationId { get; set; }
        public virtual string OutboundRefId { get; set; }
        public virtual int SyncLogId { get; set; }
        public virtual string OutboundTableName { get; set; }
        public virtual int OutboundId { get; set; }
        public virtual string ErrorComment { get; set; }

        public class SyncErrorMap : ClassMap<SyncError>
        {
            public static string TableName { get; private set; }

            public SyncErrorMap()
            {
                var map = new TableMap(Constants.SyncError.TableName);

                // The resolved table name is kept in a static property so other code can read it.
                // It is null until a SyncErrorMap has been constructed, and each construction
                // overwrites it.
                TableName = map.MapTable();

                base.Table(TableName);

                this.Id(x => x.Id, map.MapColumn(Constants.Id)).GeneratedBy.Identity();

                this.Map(x => x.OutboundRefId, map.MapColumn(Constants.OutboundRefId));
                this.Map(x => x.SyncLogId, map.MapColumn(Constants.SyncLogId));
                this.Map(x => x.OrganizationId, map.MapColumn(Constants.OrganizationId));
                this.Map(x => x.OutboundTableName, map.MapColumn(Constants.OutboundTableName));
                this.Map(x => x.OutboundId, map.MapColumn(Constants.OutboundId));
                this.Map(x => x.ErrorComment, map.MapColumn(Constants.ErrorComment));

                this.Map(x => x.CreatedDate, map.MapColumn(Constants.CreatedDate)).CustomSqlType("datetime");
            }
        }
    }
}
