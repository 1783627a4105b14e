/*
 * Upgrades the VP database objects only when the validator reports that the schema version is not
 * current. When the version is current, Execute does nothing.
 */
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.Managers;
using Melvivex.Shadow.Core.Shadow.Services;

namespace Melvivex.Shadow.Adapter.Shared.Managers
{
    public class VPDbObjectsVersionManager : IVPDbObjectsVersionManager
    {
        private readonly IVPSchemaVersionValidator _versionValidator;
        private readonly IVPDbObjectsUpgradeManager _dbObjectsUpgradeManager;

        public VPDbObjectsVersionManager(IVPSchemaVersionValidator versionValidator, IVPDbObjectsUpgradeManager dbObjectsUpgradeManager)
        {
            versionValidator.RequireNotNull("versionValidator");
            dbObjectsUpgradeManager.RequireNotNull("dbObjectsUpgradeManager");
            _versionValidator = versionValidator;
            _dbObjectsUpgradeManager = dbObjectsUpgradeManager;
        }

        public void Execute()
        {
            // The version check repeats on every call. The upgrade manager gets no version
            // information from here.
            if (_versionValidator.IsVPSchemaVersionCurrent() == false)
            {
                _dbObjectsUpgradeManager.Execute();
            }
        }
    }
}
