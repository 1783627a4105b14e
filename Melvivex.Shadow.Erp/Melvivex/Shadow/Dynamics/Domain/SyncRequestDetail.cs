/*
 * Logs one call entry within a sync request, with its session, chunk, URL, status and RestApiCode,
 * in MELVIVEX.SyncRequestDetail, with an identity key and a database-set CreatedDate.
 */
using FluentNHibernate.Mapping;
using System;

namespace Melvivex.Shadow.Dynamics.Domain
{
    public class SyncRequestDetail
    {
        public virtual int Id { get; set; }
        public virtual int SyncRequestId { get; set; }
        public virtual int SyncSessionId { get; set; }
        /// <summary>
        /// Url is a Uri here but a string in SyncRequestInfo.
        /// </summary>
        public virtual Uri Url { get; set; }
        public virtual string Status { get; set; }
        public virtual RestApiCode RestApiCode { get; set; }
        public virtual DateTime CreatedDate { get; set; }
        public virtual int ChunkId { get; set; }
    }

    public class SyncRequestDetailMap : ClassMap<SyncRequestDetail>
    {
        public SyncRequestDetailMap()
        {
            this.Schema("MELVIVEX");
            this.Table("SyncRequestDetail");
            this.Id(x => x.Id).GeneratedBy.Identity();

            Map(x => x.SyncRequestId);
            Map(x => x.SyncSessionId);
            Map(x => x.CreatedDate).CustomSqlType("datetime").Generated.Always();
            Map(x => x.Url);
            // The column is spelled RestAPICode, which differs in case from the property.
            Map(x => x.RestApiCode).Column("RestAPICode").CustomType<RestApiCode>();
            Map(x => x.Status);

            Map(x => x.ChunkId);
        }
    }
}
