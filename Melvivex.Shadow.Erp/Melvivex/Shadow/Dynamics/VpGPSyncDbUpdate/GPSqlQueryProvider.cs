/*
 * Supplies the GP SQL query provider its fixed scripts resource folder name; the generic base,
 * given the connection context, does the rest.
 */
using Melvivex.Shadow.Adapter.Shared.SqlService;
using Melvivex.Shadow.Core.Shadow.ContextData;

namespace Melvivex.Shadow.Dynamics.VpGPSyncDbUpdate
{
    public class GPSqlQueryProvider : ERPSqlQueryProviderBase<GPSqlQueryProvider>
    {
        public GPSqlQueryProvider(IERPConnectionContextData connectionContextData)
            : base(connectionContextData)
        {
        }

        public override string ResourceFolder => "Melvivex.Shadow.Dynamics.VpGPSyncDbUpdate.Scripts._";
    }
}
