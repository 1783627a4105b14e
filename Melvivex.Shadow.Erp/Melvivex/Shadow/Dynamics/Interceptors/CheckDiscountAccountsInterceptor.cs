using Castle.DynamicProxy;
using log4net;
using Melvivex.Shadow.Core.Services;
using Melvivex.Shadow.Dynamics.Utilities;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Dynamics.Interceptors
{
    /// <summary>
    /// Warns when GP's payables or receivables discount accounts are not set up, then syncs: the
    /// discounts of imported payments cannot be posted until they are.
    /// </summary>
    public class CheckDiscountAccountsInterceptor : IInterceptor
    {
        private readonly IGPSetupHelper _gpSetupHelper;
        private readonly ILog _log;

        public CheckDiscountAccountsInterceptor(IGPSetupHelper gpSetupHelper)
        {
            gpSetupHelper.RequireNotNull("gpSetupHelper");
            _gpSetupHelper = gpSetupHelper;
            _log = LogManager.GetLogger(GetType());
        }

        public void Intercept(IInvocation invocation)
        {
            invocation.RequireNotNull("invocation");

            string warningMessage;
            if (!_gpSetupHelper.ValidateDiscountSetup(out warningMessage))
            {
                _log.Warn(warningMessage);
                NotificationManager.Alert(warningMessage);
            }

            invocation.Proceed();
        }
    }
}
