/*
 * Persists one batch record of a sync run through Fluent NHibernate, with the table and column
 * names resolved by TableMap from shared constants. BatchDetail holds the row's values, and the
 * nested BatchDetailMap binds each property to its column. Id and CreatedDate are inherited from
 * EntityBase.
 */
using FluentNHibernate.Mapping;
using System;
using System.Data.SqlTypes;
using System.Xml.Serialization;

namespace Melvivex.Shadow.Edge.DataAccess
{
    public class BatchDetail : EntityBase
    {
        public virtual int SyncLogId { get; set; }

        public virtual Uri Url { get; set; }

        public virtual String Status { get; set; }

        public virtual RestApiCode RestApiCode { get; set; }

        public virtual DateTime ModifiedDate { get; set; }

        /// <summary>
        /// Each of the three checkpoints is its own column, and nothing here links them or sets an
        /// order between them.
        /// </summary>
        public virtual long MelvivexCheckpoint { get; set; }
        public virtual long CustomerPaymentCheckpoint { get; set; }
        public virtual long PayableInvoiceCheckpoint { get; set; }

        public class BatchDetailMap : ClassMap<BatchDetail>
        {
            public BatchDetailMap()
            {
                var map = new TableMap(Constants.BatchDetailMap.TableName);
                base.Table(map.MapTable());

                // The database identity column assigns the key on insert, so Id keeps its default
                // value until the row is saved.
                this.Id(x => x.Id, map.MapColumn(Constants.Id)).GeneratedBy.Identity();

                this.Map(x => x.SyncLogId, map.MapColumn(Constants.SyncLogId));
                this.Map(x => x.CreatedDate, map.MapColumn(Constants.CreatedDate));
                this.Map(x => x.ModifiedDate, map.MapColumn(Constants.ModifiedDate));
                this.Map(x => x.Url, map.MapColumn(Constants.UrlCol));
                this.Map(x => x.RestApiCode, map.MapColumn(Constants.RestApiCode)).CustomType<RestApiCode>();
                this.Map(x => x.Status, map.MapColumn(Constants.Status));

                this.Map(x => x.MelvivexCheckpoint, map.MapColumn(Constants.MelvivexCheckpoint));
                this.Map(x => x.CustomerPaymentCheckpoint, map.MapColumn(Constants.CustomerPaymentCheckpoint));
                this.Map(x => x.PayableInvoiceCheckpoint, map.MapColumn(Constants.PayableInvoiceCheckpoint));
            }
        }
    }
}
