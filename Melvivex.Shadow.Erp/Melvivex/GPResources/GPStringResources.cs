/*
 * Passes three text values through from the generated Resources class, reading the resource on
 * every access rather than caching it.
 */
using Melvivex.Shadow.Adapter.DynamicsGP.Properties;
using Melvivex.Shadow.Core.Shadow.Resources;

namespace Melvivex.GPResources
{
    public class GPStringResources : IERPStringResources
    {
        public string CreateSyncDbObjectsPrompt => Resources.CreateSyncDbObjectsPrompt;
        public string CreateSyncDbObjectsConfirmCheckText => Resources.CreateSyncDbObjectsConfirmCheckText;
        public string ErpTitle => Resources.ErpTitle;
    }
}
