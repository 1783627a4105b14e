/*
 * Holds a company node (name plus the id of its parent node) as an import entity, and maps it with
 * FluentNHibernate onto a table whose name is resolved through TableMap. CompanyNodeMap's
 * constructor stores that resolved name in a static property, and the entity's telemetry getter
 * reads it, so TelemetryInformation reports a null TableName until a CompanyNodeMap has been
 * constructed.
 */
using System.Dynamic;

namespace Melvivex.Shadow.Edge.DataAccess
{
public class CompanyNode :
ImportEntityBase
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public virtual string Name { get; set; }

        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        /// <value>The parent.</value>
        public virtual string ParentNodeId { get; set; }

        /// <summary>
        /// Each read builds a new expando, so later property changes show up on the next read.
        /// </summary>
        public override ExpandoObject TelemetryInformation
        {
            get
            {
                dynamic expando = new ExpandoObject();
                expando.ItemName = "CompanyNode";
                expando.Name = Name;
                expando.ParentNodeId = ParentNodeId;
                expando.TableName = CompanyNodeMap.TableName;
                // The base class telemetry is nested under its own key instead of being merged
                // into this object.
                expando.BaseInformation = base.TelemetryInformation;

                return expando;
            }
        }
    }
public class CompanyNodeMap :
            FluentNHibernate.Mapping.ClassMap<CompanyNode>
    {
        private const string OutboundCompanyNodeTableName = "OUTBOUNDCOMPANYNODE"; 

        /// <summary>
        /// Static and shared across instances, so each new map overwrites it with the name it
        /// resolved.
        /// </summary>
        public static string TableName { get; private set; }

        public CompanyNodeMap()
        {
            // The table name and every column name pass through this one TableMap.
            TableMap outboundItemTables = new TableMap(OutboundCompanyNodeTableName);

            TableName = outboundItemTables.MapTable();
            Table(TableName);

            // Identity generation means the database assigns Id when the row is inserted.
            Id(x => x.Id, outboundItemTables.MapColumn("Id")).GeneratedBy.Identity();

            Map(x => x.Name, outboundItemTables.MapColumn("Name"));
            Map(x => x.ParentNodeId, outboundItemTables.MapColumn("ParentNodeId"));

            // The remaining mappings cover members that CompanyNode inherits rather than declares.
            Map(x => x.OrganizationId, outboundItemTables.MapColumn("OrganizationId"));
            Map(x => x.RefId, outboundItemTables.MapColumn("RefId"));
            Map(x => x.SyncLogId, outboundItemTables.MapColumn("SyncLogId"));
            // The stored value is converted through the InboundSyncStatusType custom type.
            Map(x => x.SyncProcessStatus, outboundItemTables.MapColumn("SyncProcessStatus")).CustomType<InboundSyncStatusType>();
            Map(x => x.SyncProcessStatusChangeDate, outboundItemTables.MapColumn("SyncProcessStatusChangeDate"));
        }
    }
}
