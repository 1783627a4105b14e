/*
 * A Castle DynamicProxy interceptor that looks up the fee vendor through the repository before
 * each intercepted call. The call runs only when that lookup returns text; otherwise the
 * interceptor logs, alerts the user and returns.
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
    /// Syncs only when the GP company has the Melvivex fee vendor that payment fees are posted to.
    /// </summary>
    public class CheckFeeVendorInterceptor : IInterceptor
    {
        private readonly ISqlGPRepository _sqlGpRepository;
        private readonly ILog _log;

        public CheckFeeVendorInterceptor(ISqlGPRepository sqlGpRepository)
        {
            sqlGpRepository.RequireNotNull("sqlGpRepository");
            _sqlGpRepository = sqlGpRepository;
            _log = LogManager.GetLogger(GetType());
        }

        public void Intercept(IInvocation invocation)
        {
            invocation.RequireNotNull("invocation");

            // A null or empty lookup result counts as missing. The lookup runs again on every
            // interception, so adding the vendor in GP lets the next call through.
            if (string.IsNullOrEmpty(_sqlGpRepository.GetMelvivexFeeVendor(Resources.VPFeeVendorName, true)))
            {
                _log.Warn("The Melvivex fee vendor is missing in GP; sync skipped.");
                NotificationManager.Alert(Resources.GPFeePaymentVendorNotAvailableDuringSync);
                // Returning without Proceed means the intercepted method never runs, and the
                // invocation's return value is not set here.
                return;
            }

            invocation.Proceed();
        }
    }
}
