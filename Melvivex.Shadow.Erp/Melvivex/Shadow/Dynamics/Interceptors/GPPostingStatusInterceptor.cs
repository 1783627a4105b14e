/*
 * A Castle DynamicProxy interceptor that reads GP's posting status through the repository before
 * each intercepted call. The call runs only when that status is false; a true status logs a
 * warning, alerts the user and returns without calling the target.
 */
using Castle.DynamicProxy;
using log4net;
using Melvivex.Shadow.Adapter.DynamicsGP.Properties;
using Melvivex.Shadow.Core.Services;
using Melvivex.Shadow.Dynamics.Repositories;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Dynamics.Interceptors
{
    /// <summary>
    /// Does not sync while GP is posting in the company, so no batch is written during a posting.
    /// </summary>
    public class GPPostingStatusInterceptor : IInterceptor
    {
        private readonly ISqlGPRepository _sqlGpRepository;
        private readonly GPSettingsContext _gpSettingsContext;
        private readonly ILog _log;

        public GPPostingStatusInterceptor(ISqlGPRepository sqlGpRepository, GPSettingsContext gpSettingsContext)
        {
            sqlGpRepository.RequireNotNull("sqlGpRepository");
            _sqlGpRepository = sqlGpRepository;
            // Stored as given and passed unchanged to GetGPPostingStatus on every interception.
            _gpSettingsContext = gpSettingsContext;
            _log = LogManager.GetLogger(GetType());
        }

        public void Intercept(IInvocation invocation)
        {
            invocation.RequireNotNull("invocation");

            // The status is read again on every call, so once a posting ends, the next intercepted
            // call proceeds.
            if (_sqlGpRepository.GetGPPostingStatus(_gpSettingsContext))
            {
                _log.Warn("GP is posting; sync skipped.");
                NotificationManager.Alert(Resources.GPPostingWarning);
                return;
            }

            // Proceed is reached only when the status check returned false.
            invocation.Proceed();
        }
    }
}
