/*
 * Grants VP schema ownership only when the ERP user does not already own the schema; otherwise it
 * does nothing.
 */
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.Managers;

namespace Melvivex.Shadow.Adapter.Shared.Managers
{
    public class VPSchemaAccessManager : IVPSchemaAccessManager
    {
        private readonly IVPSchemaOwnerValidator   _vpSchemaOwnerValidator;
        private readonly IVPSchemaGrantorManager   _vpSchemaGrantorManager;

        public VPSchemaAccessManager(IVPSchemaOwnerValidator vpSchemaOwnerValidator, IVPSchemaGrantorManager vpSchemaGrantorManager)
        {
            vpSchemaOwnerValidator.RequireNotNull("vpSchemaOwnerValidator");
            vpSchemaGrantorManager.RequireNotNull("vpSchemaGrantorManager");

            _vpSchemaOwnerValidator = vpSchemaOwnerValidator;
            _vpSchemaGrantorManager = vpSchemaGrantorManager;
        }

        public void Execute()
        {
            // If the ERP user already owns the schema, no grant is made, so the elevated access
            // step in the grantor is also skipped.
            if (_vpSchemaOwnerValidator.IsERPUserVPSchemaOwner())
                return;
            _vpSchemaGrantorManager.Execute();
        }
    }
}
