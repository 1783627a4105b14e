/*
 * Maps one open payable (a vendor invoice with amount, balance, dates and a blocked flag) to a
 * database table through Fluent NHibernate, and turns a loaded row into a dynamic telemetry
 * record. OpenPayableMap's constructor passes the logical table and column names through TableMap
 * and keeps the resolved table name in a static property. TelemetryInformation reads that
 * property, so it stays unset until an OpenPayableMap has been constructed.
 */
using FluentNHibernate.Mapping;
using System;
using System.Dynamic;

namespace Melvivex.Shadow.Edge.DataAccess
{
    /// <summary>
    /// Id, SyncLogId, SyncProcessStatus, SyncProcessStatusChangeDate, OrganizationId, RefId and
    /// CreatedDate come from ImportEntityBase, since the map uses them but this class does not
    /// declare them.
    /// </summary>
    public class OpenPayable : ImportEntityBase
    {
        /// <summary>
        /// Properties are virtual so that NHibernate can build lazy-loading proxies that override
        /// them.
        /// </summary>
        public virtual InvoiceStatus InvoiceStatus { get; set; }

        public virtual String VendorRefId { get; set; }
        public virtual String VendorCompanyName { get; set; }
        public virtual String VendorPrimaryContact { get; set; }
        public virtual String VendorEmail { get; set; }
        public virtual String DocumentInvoiceNumber { get; set; }
        public virtual Decimal Amount { get; set; }
        public virtual Decimal Balance { get; set; }
        public virtual DateTime InvoiceDate { get; set; }
        public virtual DateTime DueDate { get; set; }
        public virtual DateTime ScheduledPaymentDate { get; set; }
        public virtual String CurrencyCode { get; set; }
        public virtual Boolean IsBlocked { get; set; }
        public virtual String AdditionalNotes { get; set; }

        /// <summary>
        /// Builds a new ExpandoObject on every read, copying the vendor fields, invoice number,
        /// amounts, invoice date, blocked flag and notes.
        /// </summary>
        public override ExpandoObject TelemetryInformation
        {
            get
            {
                dynamic ret = new ExpandoObject();

                // The status is stored as its ToString text rather than as the value itself.
                ret.InvoiceStatus = this.InvoiceStatus.ToString();
                ret.ItemName = "OpenPayable";

                ret.VendorRefId = this.VendorRefId;
                ret.VendorCompanyName = this.VendorCompanyName;
                ret.VendorEmail = this.VendorEmail;
                ret.DocumentInvoiceNumber = this.DocumentInvoiceNumber;
                ret.Amount = this.Amount;
                ret.Balance = this.Balance;
                ret.InvoiceDate = this.InvoiceDate;
                ret.IsBlocked = this.IsBlocked;
                ret.AdditionalNotes = this.AdditionalNotes;

                // Static and shared by all instances; it holds whatever the most recent
                // OpenPayableMap constructor resolved.
                ret.TableName = OpenPayableMap.TableName;
                // The base snapshot is nested under one key rather than merged, so its fields
                // cannot overwrite the ones set here.
                ret.BaseInformation = base.TelemetryInformation;

                return ret;
            }
        }

        public class OpenPayableMap : ClassMap<OpenPayable>
        {
            public static string TableName { get; private set; }

            public OpenPayableMap()
            {
                // Every table and column name below is resolved through this one TableMap
                // instance.
                TableMap tableNames = new TableMap("OUTBOUNDOPENPAYABLE");
                TableName = tableNames.MapTable();

                this.Table(TableName);

                // Identity generation leaves Id to the database, which assigns it on insert.
                this.Id(x => x.Id, tableNames.MapColumn("Id"))
                    .GeneratedBy.Identity();

                this.Map(x => x.SyncLogId, tableNames.MapColumn("SyncLogId"));
                this.Map(x => x.SyncProcessStatus, tableNames.MapColumn("SyncProcessStatus"))
                    .CustomType<InboundSyncStatusType>();
                this.Map(x => x.SyncProcessStatusChangeDate, tableNames.MapColumn("SyncProcessStatusChangeDate"));
                this.Map(x => x.OrganizationId, tableNames.MapColumn("OrganizationId"));
                this.Map(x => x.RefId, tableNames.MapColumn("RefId"));

                // The InvoiceStatus property is stored in a column named Status and converted by
                // InvoiceStatusType.
                this.Map(x => x.InvoiceStatus, tableNames.MapColumn("Status")).CustomType<InvoiceStatusType>();
                this.Map(x => x.VendorRefId, tableNames.MapColumn("VendorRefId"));
                this.Map(x => x.VendorCompanyName, tableNames.MapColumn("VendorCompanyName"));
                this.Map(x => x.VendorEmail, tableNames.MapColumn("VendorEmail"));
                this.Map(x => x.DocumentInvoiceNumber, tableNames.MapColumn("DocumentInvoiceNumber"));
                this.Map(x => x.Amount, tableNames.MapColumn("Amount"));
                this.Map(x => x.Balance, tableNames.MapColumn("Balance"));
                // The date columns are declared with the SQL type datetime.
                this.Map(x => x.InvoiceDate, tableNames.MapColumn("InvoiceDate")).CustomSqlType("datetime");
                this.Map(x => x.DueDate, tableNames.MapColumn("DueDate")).CustomSqlType("datetime");
                this.Map(x => x.ScheduledPaymentDate, tableNames.MapColumn("ScheduledPaymentDate")).CustomSqlType("datetime");
                this.Map(x => x.CurrencyCode, tableNames.MapColumn("CurrencyCode"));
                // NHibernate's YesNoType stores the boolean as a 'Y' or 'N' character.
                this.Map(x => x.IsBlocked, tableNames.MapColumn("IsBlocked")).CustomType<NHibernate.Type.YesNoType>();
                this.Map(x => x.CreatedDate, tableNames.MapColumn("CreatedDate")).CustomSqlType("datetime");
                this.Map(x => x.AdditionalNotes, tableNames.MapColumn("AdditionalNotes"));
            }
        }
    }
}
