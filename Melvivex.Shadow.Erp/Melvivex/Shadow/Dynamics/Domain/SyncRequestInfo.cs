/*
 * Flattens fields that parallel those of SyncRequest and SyncRequestDetail into one row, keyed by
 * the pair SyncRequestId and SyncRequestDetailId. The map sets no schema, table or generated
 * columns, so every value, dates included, is mapped as a plain column.
 */
using FluentNHibernate.Mapping;
using System;

namespace Melvivex.Shadow.Dynamics.Domain
{
    public class SyncRequestInfo
    {
        public virtual int SyncRequestId { get; set; }
        public virtual int SyncRequestDetailId { get; set; }
        public virtual int SyncRequestDetailChunkId { get; set; }
        public virtual SyncOptionsEnum SyncOption { get; set; }
        public virtual string CompanyDb { get; set; }
        public virtual bool IsCompleted { get; set; }
        public virtual RestApiCode RestApiCode { get; set; }
        public virtual string Status { get; set; }

        public virtual DateTime SyncBegin { get; set; }
        public virtual DateTime SyncRequestDetailCreatedDate { get; set; }
        public virtual string SyncRequestFilePath { get; set; }
        public virtual DateTime SyncRequestModifiedDate { get; set; }
        public virtual int SyncSessionId { get; set; }
        public virtual string SyncUser { get; set; }
        public virtual string Url { get; set; }

        /// <summary>
        /// Equality and hashing look only at SyncRequestDetailId, so two instances with the same
        /// detail id but different SyncRequestId compare equal and share a hash.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (this == obj) return true;

            if (obj is SyncRequestInfo)
            {
                var item = obj as SyncRequestInfo;
                return this.SyncRequestDetailId == item.SyncRequestDetailId;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // The id itself is the hash, so detail id 57 hashes to 57.
            return this.SyncRequestDetailId;
        }
    }

    public class SyncRequestInfoMap : ClassMap<SyncRequestInfo>
    {
        public SyncRequestInfoMap()
        {
            // NHibernate needs the Equals and GetHashCode overrides above to match composite-key
            // instances by key.
            this.CompositeId().KeyProperty(x => x.SyncRequestId).KeyProperty(x => x.SyncRequestDetailId);
            this.Map(x => x.CompanyDb);
            this.Map(x => x.IsCompleted);
            this.Map(x => x.SyncOption).CustomType<SyncOptionsEnum>();
            this.Map(x => x.RestApiCode).CustomType<RestApiCode>();
            this.Map(x => x.Status);


            this.Map(x => x.SyncBegin).CustomSqlType("datetime");
            this.Map(x => x.SyncRequestDetailCreatedDate).CustomSqlType("datetime");
            this.Map(x => x.SyncRequestFilePath);
            this.Map(x => x.SyncRequestModifiedDate).CustomSqlType("datetime");
            this.Map(x => x.SyncSessionId);
            this.Map(x => x.SyncUser);
            // Url maps as a string here, unlike the Uri-typed Url on SyncRequestDetail.
            this.Map(x => x.Url);

            this.Map(x => x.SyncRequestDetailChunkId);
        }
    }
}
