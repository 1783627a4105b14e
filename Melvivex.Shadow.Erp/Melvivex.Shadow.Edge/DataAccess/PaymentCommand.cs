/*
 * Defines the outbound payment command entity and its NHibernate mapping to the
 * OUTBOUNDPAYMENTCOMMAND table. The class adds vendor, VCC flag, payment and remittance fields on
 * top of ImportEntityBase. Its TelemetryInformation getter copies some of these fields into a
 * dynamic property bag along with the mapped table name. The nested PaymentCommandMap builds every
 * table and column name through TableMap and stores the table name in a static property that the
 * telemetry getter reads, so that name is null until the map has been constructed once.
 */
namespace Melvivex.Shadow.Edge.DataAccess
{
    using System;    
    using System.Dynamic;
    using FluentNHibernate.Mapping;
    using NHibernate.Type;
    using Castle.Windsor;

    /// <summary>
    /// Every property is virtual so NHibernate can build lazy-loading proxies of this class.
    /// </summary>
    public class PaymentCommand : ImportEntityBase
    {
        #region VPM queued Payment information
        public virtual string VendorRefId { get; set; }

        /// <summary>
        /// Vendor payment Ref Id
        /// </summary>
        public virtual string MelvivexVpxId { get; set; }

        /// <summary>
        /// Gets or sets is Vcc pending for this payment command.
        /// This property only used by vcc payment sync.
        /// </summary>
        public virtual bool IsVccPending { get; set; }
        #endregion

        #region Payment and Remittance data which MAY be extracted from the ERP
        //-- MUST --
        public virtual string AccountNumber { get; set; }

        public virtual string AddressCity { get; set; }
        public virtual string AddressCountry { get; set; }
        public virtual string AddressLine1 { get; set; }
        public virtual string AddressLine2 { get; set; }
        public virtual string AddressPostalCode { get; set; }
        public virtual string AddressState { get; set; }

        public virtual decimal Amount { get; set; }
        public virtual DateTime PaymentDate { get; set; }
        /// <summary>
        /// CheckNumber is stored in the ReferenceNumber column, not in a CheckNumber column; see
        /// the map below.
        /// </summary>
        public virtual string CheckNumber { get; set; }
        public virtual string CurrencyCode { get; set; }
        public virtual string EmailAddress { get; set; }
        public virtual string MemoLine1 { get; set; }
        public virtual string MemoLine2 { get; set; }
        public virtual string PayToTheOrderOf { get; set; }

        public virtual decimal RemittancePaidAmount { get; set; }
        public virtual decimal RemittanceDiscountAmount { get; set; }
        public virtual DateTime RemittanceDocumentDate { get; set; }
        public virtual string RemittancePayableRefId { get; set; }
        public virtual string RemittanceDocumentNumber { get; set; }
        public virtual decimal RemittanceGrossAmount { get; set; }
        public virtual string RemittanceMemo { get; set; }
        public virtual string RoutingNumber { get; set; }
        #endregion

        public override ExpandoObject TelemetryInformation
        {
            get
            {
                // Starts from the base class's bag when there is one, so its entries are kept and
                // these are added or overwritten; a null base result gets a fresh ExpandoObject,
                // so the getter never returns null.
                dynamic table = base.TelemetryInformation ?? new ExpandoObject();
                table.ItemName = "PaymentCommand";
                table.VendorRefId = this.VendorRefId;
                table.MelvivexVpxId = this.MelvivexVpxId;
                table.IsVccPending = this.IsVccPending;
                table.Amount = this.Amount;
                table.RemittancePayableRefId = this.RemittancePayableRefId;
                table.RemittanceDocumentNumber = this.RemittanceDocumentNumber;
                // TableName is static and is set only in PaymentCommandMap's constructor, so
                // before any map instance exists this entry is null.
                table.TableName = PaymentCommandMap.TableName;
                return table as ExpandoObject;
            }
        }

        public class PaymentCommandMap : ClassMap<PaymentCommand>
        {
            /// <summary>
            /// Written on each map construction with the MapTable result and read by
            /// PaymentCommand.TelemetryInformation.
            /// </summary>
            public static string TableName { get; private set; }

            public PaymentCommandMap()
            {
                // TableMap supplies the table and column names used below; the MapTable result is
                // both stored in TableName and passed to Table, so telemetry reports the same name
                // NHibernate maps to.
                var map = new TableMap("OUTBOUNDPAYMENTCOMMAND");
                TableName = map.MapTable();
                this.Table(TableName);
                // Id comes from a database identity column, so the database assigns it on insert
                // and code does not set it.
                this.Id(x => x.Id).Column(map.MapColumn("Id")).GeneratedBy.Identity();
                this.Map(x => x.AccountNumber).Column(map.MapColumn("AccountNumber"));
                this.Map(x => x.AddressCity).Column(map.MapColumn("AddressCity"));
                this.Map(x => x.AddressCountry).Column(map.MapColumn("AddressCountry"));
                this.Map(x => x.AddressLine1).Column(map.MapColumn("AddressLine1"));
                this.Map(x => x.AddressLine2).Column(map.MapColumn("AddressLine2"));
                this.Map(x => x.AddressPostalCode).Column(map.MapColumn("AddressPostalCode"));
                this.Map(x => x.AddressState).Column(map.MapColumn("AddressState"));
                this.Map(x => x.Amount).Column(map.MapColumn("Amount"));
                // PaymentDate, CreatedDate and RemittanceDocumentDate force the SQL type datetime;
                // SyncProcessStatusChangeDate is left to NHibernate's default type.
                this.Map(x => x.PaymentDate).Column(map.MapColumn("PaymentDate")).CustomSqlType("datetime");
                this.Map(x => x.CheckNumber).Column(map.MapColumn("ReferenceNumber"));
                this.Map(x => x.CreatedDate).Column(map.MapColumn("CreatedDate")).CustomSqlType("datetime");
                this.Map(x => x.CurrencyCode).Column(map.MapColumn("CurrencyCode"));
                this.Map(x => x.EmailAddress).Column(map.MapColumn("EmailAddress"));
                this.Map(x => x.MemoLine1).Column(map.MapColumn("MemoLine1"));
                this.Map(x => x.MemoLine2).Column(map.MapColumn("MemoLine2"));
                this.Map(x => x.OrganizationId).Column(map.MapColumn("OrganizationId"));
                this.Map(x => x.PayToTheOrderOf).Column(map.MapColumn("PayToTheOrderOf"));
                this.Map(x => x.RefId).Column(map.MapColumn("RefId"));
                this.Map(x => x.RemittancePaidAmount).Column(map.MapColumn("RemittancePaidAmount"));
                this.Map(x => x.RemittanceDiscountAmount).Column(map.MapColumn("RemittanceDiscountAmount"));
                this.Map(x => x.RemittanceDocumentDate).Column(map.MapColumn("RemittanceDocumentDate")).CustomSqlType("datetime");
                this.Map(x => x.RemittancePayableRefId).Column(map.MapColumn("RemittancePayableRefId"));
                this.Map(x => x.RemittanceDocumentNumber).Column(map.MapColumn("RemittanceDocumentNumber"));
                this.Map(x => x.RemittanceGrossAmount).Column(map.MapColumn("RemittanceGrossAmount"));
                this.Map(x => x.RemittanceMemo).Column(map.MapColumn("RemittanceMemo"));
                this.Map(x => x.RoutingNumber).Column(map.MapColumn("RoutingNumber"));
                this.Map(x => x.SyncLogId).Column(map.MapColumn("SyncLogId"));
                // The status enum is stored through the InboundSyncStatusType custom type rather
                // than NHibernate's default enum mapping.
                this.Map(x => x.SyncProcessStatus).Column(map.MapColumn("SyncProcessStatus")).CustomType<InboundSyncStatusType>();
                this.Map(x => x.SyncProcessStatusChangeDate).Column(map.MapColumn("SyncProcessStatusChangeDate"));
                this.Map(x => x.VendorRefId).Column(map.MapColumn("VendorRefId"));
                // The property maps to the MelvivexVPXId column; Default only sets the column
                // default used when NHibernate generates the schema.
                this.Map(x => x.MelvivexVpxId).Column(map.MapColumn("MelvivexVPXId")).Default(string.Empty);
                // YesNoType stores the bool as a Y or N character.
                this.Map(x => x.IsVccPending).Column(map.MapColumn("IsVccPending")).CustomType<YesNoType>();
            }
        }
    }
}
