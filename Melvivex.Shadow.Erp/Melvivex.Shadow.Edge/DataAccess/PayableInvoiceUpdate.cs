/*
 * Maps an outbound payable update record to a table through FluentNHibernate and builds a
 * telemetry object describing it. The map's constructor resolves the table and column names
 * through TableMap and stores the table name in a static property. The telemetry getter later
 * reads that property, so it only carries a table name once the map has been constructed.
 */
using System;
using System.Dynamic;
using FluentNHibernate.Mapping;
using Melvivex.Shadow.Edge.Logic;
using RalveVio.Contracts.Model;

namespace Melvivex.Shadow.Edge.DataAccess
{
    public class PayableInvoiceUpdate : ImportEntityBase
    {
        public class PayableInvoiceUpdateMap : ClassMap<PayableInvoiceUpdate>
        {
            public PayableInvoiceUpdateMap()
            {
                var tableMap = new TableMap("OUTBOUNDPAYABLEUPDATE");
                TableName = tableMap.MapTable();
                Table(TableName);

                // The key is a database identity, so Id is filled in on insert rather than by the
                // caller.
                Id(x => x.Id, tableMap.MapColumn("Id")).GeneratedBy.Identity();
                Map(x => x.OrganizationId, tableMap.MapColumn("OrganizationId"));
                Map(x => x.SyncLogId, tableMap.MapColumn("SyncLogId"));
                // CustomSqlType fixes this column's SQL type as datetime when NHibernate generates
                // or validates the schema.
                Map(x => x.CreatedDate, tableMap.MapColumn("CreatedDate")).CustomSqlType("datetime");
                Map(x => x.SyncProcessStatus, tableMap.MapColumn("SyncProcessStatus")).CustomType<InboundSyncStatusType>();
                Map(x => x.SyncProcessStatusChangeDate, tableMap.MapColumn("SyncProcessStatusChangeDate"));
                Map(x => x.RefId, tableMap.MapColumn("RefId"));

                //set class specific mappings
                Map(x => x.MelvivexId, tableMap.MapColumn("MelvivexId"));
                Map(x => x.Action, tableMap.MapColumn("Action"));
                Map(x => x.Reason, tableMap.MapColumn("Reason"));
            }

            /// <summary>
            /// This property is static and written only by the map constructor, so it stays null
            /// until that constructor has run.
            /// </summary>
            public static string TableName { get; private set; }
        }

        /// <summary>
        /// The properties are virtual so NHibernate can build proxies that override them.
        /// </summary>
        public virtual string MelvivexId { get; set; }
        public virtual string Action { get; set; }
        public virtual string Reason { get; set; }

        public override ExpandoObject TelemetryInformation
        {
            get
            {
                // Each read builds a new ExpandoObject and nests the base class's telemetry under
                // BaseInformation instead of merging its members into this one.
                dynamic baseDynamic = new ExpandoObject();
                baseDynamic.ItemName = "PayableInvoiceUpdate";
                baseDynamic.MelvivexId = MelvivexId;
                baseDynamic.Action = Action;
                baseDynamic.Reason = Reason;
                baseDynamic.TableName = PayableInvoiceUpdateMap.TableName;
                baseDynamic.BaseInformation = base.TelemetryInformation;

                return baseDynamic;
            }
        }
    }
}
