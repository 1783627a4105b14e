/*
 * Builds the VP database structures by running five steps in a fixed order: create the schema,
 * create the role, ensure schema access, create the database objects, and initialize them. Each
 * call is synchronous, and a step starts only after the previous one returns. An exception from
 * any step stops the steps after it.
 */
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.Managers;
using Melvivex.Shadow.Core.Shadow.Services;

namespace Melvivex.Shadow.Adapter.Shared.Managers
{
    public class VPDbCreateSequenceManager : IVPDbCreateSequenceManager
    {
        private readonly IVPDbSchemaCreator  _schemaCreator;
        private readonly IVPDbRoleCreator    _roleCreator;
        private readonly IVPSchemaAccessManager _schemaAccessManager;
        private readonly IVPDbObjectsCreator _objectsCreator;
        private readonly IVPDbObjectsInitializerManager _objectsInitializer;

        public VPDbCreateSequenceManager(IVPDbSchemaCreator schemaCreator,
                                         IVPDbRoleCreator roleCreator,
                                         IVPSchemaAccessManager schemaAccessManager,
                                         IVPDbObjectsCreator objectsCreator,
                                         IVPDbObjectsInitializerManager objectsInitializer)
        {
            schemaCreator.RequireNotNull("schemaCreator");
            roleCreator.RequireNotNull("roleCreator");
            schemaAccessManager.RequireNotNull("schemaAccessManager");
            objectsCreator.RequireNotNull("objectsCreator");
            objectsInitializer.RequireNotNull("objectsInitializer");

            _schemaCreator = schemaCreator;
            _roleCreator = roleCreator;
            _schemaAccessManager = schemaAccessManager;
            _objectsCreator = objectsCreator;
            _objectsInitializer = objectsInitializer;
        }

        /// <summary>
        /// The order is fixed in code, and no step is skipped here. Any skipping happens inside a
        /// step; for example, the access step grants ownership only when the ERP user is not
        /// already the schema owner.
        /// </summary>
        public void Execute()
        {
            _schemaCreator.CreateSchema();
            _roleCreator.CreateRole();
            _schemaAccessManager.Execute();
            _objectsCreator.CreateDatabaseObjects();
            // The initializer step also shows a please-wait view while it runs.
            _objectsInitializer.Execute();
        }
    }
}
