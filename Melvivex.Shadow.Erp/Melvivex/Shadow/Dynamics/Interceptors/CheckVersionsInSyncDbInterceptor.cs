using Castle.DynamicProxy;
using log4net;
using Melvivex.Shadow.Adapter.DynamicsGP.Properties;
using Melvivex.Shadow.Core.Services;
using Melvivex.Shadow.Core.Shadow.Managers;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Dynamics.Interceptors
{
    /// <summary>
    /// Syncs only while the MELVIVEX objects in the company database are of the version this agent
    /// expects; otherwise the user is told that the schema must be updated first.
    /// </summary>
    public class CheckVersionsInSyncDbInterceptor : IInterceptor
    {
        private readonly IVPSchemaVersionValidator _schemaVersionValidator;
        private readonly ILog _log;

        public CheckVersionsInSyncDbInterceptor(IVPSchemaVersionValidator schemaVersionValidator)
        {
            schemaVersionValidator.RequireNotNull("schemaVersionValidator");
            _schemaVersionValidator = schemaVersionValidator;
            _log = LogManager.GetLogger(GetType());
        }

        public void Intercept(IInvocation invocation)
        {
            invocation.RequireNotNull("invocation");

            if (!_schemaVersionValidator.IsVPSchemaVersionCurrent())
            {
                _log.Warn("The MELVIVEX schema of the company database is not current; sync skipped.");
                NotificationManager.Alert(Resources.SchemaUpdateFailedMessage);
                return;
            }

            invocation.Proceed();
        }
    }
}
