/*
 * Elevated action that grants VP schema ownership. The base Execute runs the dbo access manager
 * first and then this OnAction.
 */
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.Managers;
using Melvivex.Shadow.Core.Shadow.Services;

namespace Melvivex.Shadow.Adapter.Shared.Managers
{
    public class VpDbGrantorManager : VPDbElevatedActionManagerBase, IVPSchemaGrantorManager
    {
        private readonly IVPSchemaGrantor _schemaGrantor;

        public VpDbGrantorManager(IDboAccessManager accessManager, IVPSchemaGrantor schemaGrantor) : base(accessManager)
        {
            schemaGrantor.RequireNotNull("schemaGrantor");
            _schemaGrantor = schemaGrantor;
        }

        /// <summary>
        /// Called by the base Execute only after access has been obtained.
        /// </summary>
        public override void OnAction()
        {
            _schemaGrantor.GrantVPSchemaOwnership();
        }
    }
}
