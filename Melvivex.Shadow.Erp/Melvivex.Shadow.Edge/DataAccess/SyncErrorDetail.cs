/*
 * Stores one error message belonging to a sync error. The link is the plain integer SyncErrorId,
 * not an NHibernate reference, so no join or cascade is configured.
 */
using FluentNHibernate.Mapping;
using System.Data.SqlTypes;
using System.Xml.Serialization;

namespace Melvivex.Shadow.Edge.DataAccess
{
    public class SyncErrorDetail : EntityBase
    {
        public virtual int SyncErrorId { get; set; }
        public virtual string ErrorMessage { get; set; }

        public class SyncErrorDetailMap : ClassMap<SyncErrorDetail>
        {
            public static string TableName { get; private set; }

            public SyncErrorDetailMap()
            {
                var map = new TableMap(Constants.SyncErrorDetail.TableName);

                TableName = map.MapTable();

                base.Table(TableName);

                this.Id(x => x.Id, map.MapColumn(Constants.Id)).GeneratedBy.Identity();

                this.Map(x => x.SyncErrorId, map.MapColumn(Constants.SyncErrorId));
                // This column takes its name from the SyncError constants group, not from a
                // SyncErrorDetail one.
                this.Map(x => x.ErrorMessage, map.MapColumn(Constants.SyncError.ErrorMessage));

                this.Map(x => x.CreatedDate, map.MapColumn(Constants.CreatedDate)).CustomSqlType("datetime");
            }
        }
    }
}
