/*
 * Defines a void-command record, along with its telemetry snapshot and its NHibernate table
 * mapping. The mapping's constructor resolves the table name and stores it in a static property,
 * which the telemetry getter then reads. So telemetry reports a null table name until a
 * VoidCommandMap has been constructed.
 */
using System.Dynamic;

using Melvivex.Shadow.Core;

using FluentNHibernate.Mapping;

namespace Melvivex.Shadow.Edge.DataAccess
{
    using FluentNHibernate.Mapping;
    public class VoidCommand : ImportEntityBase
    {
        public override ExpandoObject TelemetryInformation
        {
            get
            {
                dynamic telemetry = new ExpandoObject();
                telemetry.ItemName = nameof(VoidCommand);
                telemetry.Amount = Amount;
                telemetry.VendorCompanyName = VendorCompanyName;
                telemetry.VendorRefId = VendorRefId;
                telemetry.CheckNumber = CheckNumber;
                telemetry.TableName = VoidCommandMap.TableName;
                // The base entity's table is nested under BaseInformation rather than merged into
                // this one.
                telemetry.BaseInformation = base.TelemetryInformation;
                return telemetry;
            }
        }

        public virtual decimal Amount { get; set; }
        public virtual string CheckNumber { get; set; }
        public virtual string CurrencyCode { get; set; }
        public virtual string VendorCompanyName { get; set; }
        public virtual string VendorRefId { get; set; }

        public class VoidCommandMap : ClassMap<VoidCommand>
        {
            public VoidCommandMap(){

                var tableMap = new TableMap("OUTBOUNDVOIDCOMMAND"); 

                // The resolved name is kept in the static property so that telemetry can report it
                // without holding a map instance.
                TableName = tableMap.MapTable();
                Table(TableName);

                // Identity generation leaves Id for the database to assign on insert.
                Id(x => x.Id, tableMap.MapColumn("Id")).GeneratedBy.Identity();
                Map(x => x.Amount, tableMap.MapColumn("Amount"));
                Map(x => x.CheckNumber, tableMap.MapColumn("CheckNumber"));
                Map(x => x.CreatedDate, tableMap.MapColumn("CreatedDate")).CustomSqlType("datetime");
                Map(x => x.CurrencyCode, tableMap.MapColumn("CurrencyCode"));
                Map(x => x.OrganizationId, tableMap.MapColumn("OrganizationId"));
                // The inherited RefId property is stored in a column with a different name,
                // PaymentRefId.
                Map(x => x.RefId, tableMap.MapColumn("PaymentRefId"));
                Map(x => x.VendorCompanyName, tableMap.MapColumn("VendorCompanyName"));

                Map(x => x.SyncLogId, tableMap.MapColumn("SyncLogId"));
                Map(x => x.SyncProcessStatus, tableMap.MapColumn("SyncProcessStatus")).CustomType<InboundSyncStatusType>();
                Map(x => x.SyncProcessStatusChangeDate, tableMap.MapColumn("SyncProcessStatusChangeDate"));

                Map(x => x.VendorRefId, tableMap.MapColumn("VendorRefId"));
            }


            /// <summary>
            /// Static, so each instance sees the value from the most recently constructed map.
            /// </summary>
            public static string TableName { get; private set; }
        }
    }
}
