/*
 * Marks the sync plugin as EDGE and allows syncing only when a shared EDGE context exists, the
 * base checks pass, and that context names a database company.
 */
using DORSANO.Sync.Contracts;
using Melvivex.Shadow.Core;
using Melvivex.Extensions;

namespace Melvivex.Shadow.Edge
{
    public class EdgeSyncPlugin : SyncPlugin
    {
        public EdgeSyncPlugin(ISyncSettings syncSettings, ISyncAgentContext syncAgentContext) : base(syncSettings, syncAgentContext)
        {

        }

        public override AccountingPackageType AccountingPackage => AccountingPackageType.EDGE;
        public override bool CanSync
        {
            get
            {
                var ctx = EdgeAccountingPackageContext.Instance;

                // The null check comes first, so DbCompanyName is never read from a missing
                // context.
                return ctx != null && base.CanSync && ctx.DbCompanyName.IsNotEmpty();
            }
        }
    }
}
