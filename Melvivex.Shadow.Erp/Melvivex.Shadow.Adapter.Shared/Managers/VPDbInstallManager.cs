/*
 * Installs the VP database schema through the elevated creator, but only when the detector reports
 * that the schema is not installed. When it is installed, Execute does nothing.
 */
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.Managers;
using Melvivex.Shadow.Core.Shadow.Services;

namespace Melvivex.Shadow.Adapter.Shared.Managers
{
    public class VPDbInstallManager : IVPDbInstallManager
    {
        private readonly IVPDbDetector _schemaDetector;
        private readonly IVPDbElevatedCreatorManager _schemaCreatorManager;

        public VPDbInstallManager(IVPDbDetector schemaDetector, IVPDbElevatedCreatorManager schemaCreatorManager)
        {
            schemaDetector.RequireNotNull("schemaDetector");
            schemaCreatorManager.RequireNotNull("schemaCreatorManager");
            _schemaDetector = schemaDetector;
            _schemaCreatorManager = schemaCreatorManager;
        }

        public void Execute()
        {
            // Detection runs on every call, and the installed state is not kept between calls.
            if (_schemaDetector.IsVPSchemaInstalled() == false)
            {
                this._schemaCreatorManager.Execute();
            }
        }
    }
}
