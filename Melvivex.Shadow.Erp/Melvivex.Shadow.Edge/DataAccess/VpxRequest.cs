namespace Melvivex.Shadow.Edge.DataAccess
{
    using System;
    using FluentNHibernate.Mapping;

    /// <summary>
    /// VPX Fulfillment Request entity.
    /// </summary>
    public class VpxRequest : EntityBase
    {
        /// <summary>
        /// VPX Fulfillment Request entity map.
        /// </summary>
        public class VpxRequestMap : ClassMap<VpxRequest>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="VpxRequestMap" /> class.
            /// </summary>
            public VpxRequestMap()
            {
                // Renames in tablemap.xml must be keyed by "INBOUNDVPXREQUEST"; matching on the
                // key ignores case.
                var map = new TableMap("INBOUNDVPXREQUEST");
                TableName = map.MapTable();
                Table(TableName);

                // The id comes from a database identity column.
                Id(x => x.Id, map.MapColumn("Id")).GeneratedBy.Identity();
                Map(x => x.SyncLogId, map.MapColumn("SyncLogId"));
                Map(x => x.OrganizationId, map.MapColumn("OrganizationId"));
                Map(x => x.MelvivexId, map.MapColumn("MelvivexId"));
                Map(x => x.VendorRefId, map.MapColumn("VendorRefId"));
                Map(x => x.PayableRefId, map.MapColumn("PayableRefId"));
                Map(x => x.RequestedAmount, map.MapColumn("RequestedAmount"));
                Map(x => x.DiscountAmount, map.MapColumn("DiscountAmount"));
                // The column type is fixed at varchar(3), so currency codes longer than three
                // characters do not fit.
                Map(x => x.CurrencyCode, map.MapColumn("CurrencyCode")).CustomSqlType("varchar (3)");
                // A datetime SQL type is forced, so the column keeps the precision of datetime,
                // not datetime2.
                Map(x => x.ExpirationTime, map.MapColumn("ExpirationTime")).CustomSqlType("datetime");
                // The YesNo type stores the bool as a 'Y' or 'N' character.
                Map(x => x.AwaitingFulfillment, map.MapColumn("AwaitingFulfillment")).CustomType("YesNo");
                Map(x => x.CreatedDate, map.MapColumn("CreatedDate")).CustomSqlType("datetime");
                // The status is limited to two characters by its varchar(2) type.
                Map(x => x.IntegrationStatus, map.MapColumn("IntegrationStatus")).CustomSqlType("varchar (2)");
            }

            /// <summary>
            /// Gets the specific table name (sometimes with table prefix, if effect) this entity is mapped to.
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            public static string TableName { get; private set; }
        }

        /// <summary>
        /// Gets or sets identifier of the sync log.
        /// </summary>
        /// <value>
        /// The identifier of the sync log.
        /// </value>
        public virtual int SyncLogId { get; set; }

        /// <summary>
        /// Gets or sets the customer organization identifier.
        /// </summary>
        /// <value>
        /// The customer organization identifier.
        /// </value>
        public virtual long OrganizationId { get; set; }

        /// <summary>
        /// Gets or sets the melvivex identifier.
        /// </summary>
        /// <value>
        /// The melvivex identifier.
        /// </value>
        public virtual string MelvivexId { get; set; }

        /// <summary>
        /// Gets or sets the vendor reference identifier.
        /// </summary>
        /// <value>
        /// The vendor reference identifier.
        /// </value>
        public virtual string VendorRefId { get; set; }

        /// <summary>
        /// Gets or sets the payable reference identifier.
        /// </summary>
        /// <value>
        /// The payable reference identifier.
        /// </value>
        public virtual string PayableRefId { get; set; }

        /// <summary>
        /// Gets or sets the requested amount.
        /// </summary>
        /// <value>
        /// The requested amount.
        /// </value>
        public virtual decimal RequestedAmount { get; set; }

        /// <summary>
        /// Gets or sets the discount amount.
        /// </summary>
        /// <value>
        /// The discount amount.
        /// </value>
        public virtual decimal DiscountAmount { get; set; }

        /// <summary>
        /// Gets or sets the currency code.
        /// </summary>
        /// <value>
        /// The currency code.
        /// </value>
        public virtual string CurrencyCode { get; set; }

        /// <summary>
        /// Gets or sets the expiration time.
        /// </summary>
        /// <value>
        /// The expiration time.
        /// </value>
        public virtual DateTime ExpirationTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is awaiting fulfillment.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [awaiting fulfillment]; otherwise, <c>false</c>.
        /// </value>
        public virtual bool AwaitingFulfillment { get; set; }

        /// <summary>
        /// Gets or sets the integration status.
        /// </summary>
        /// <value>
        /// The integration status.
        /// </value>
        public virtual string IntegrationStatus { get; set; }
    }
}
