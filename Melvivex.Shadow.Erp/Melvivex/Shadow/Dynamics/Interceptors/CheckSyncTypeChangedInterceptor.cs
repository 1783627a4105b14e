using System.Linq;
using Castle.DynamicProxy;
using log4net;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Repositories;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Dynamics.Interceptors
{
    /// <summary>
    /// Notes when the sync asked for is of another type than the requests still in flight. Those
    /// requests are not dropped: their status and results are fetched by the same sync, whatever
    /// its type.
    /// </summary>
    public class CheckSyncTypeChangedInterceptor : IInterceptor
    {
        private readonly ISqlGPRepository _sqlGpRepository;
        private readonly ILog _log;

        public CheckSyncTypeChangedInterceptor(ISqlGPRepository sqlGpRepository)
        {
            sqlGpRepository.RequireNotNull("sqlGpRepository");
            _sqlGpRepository = sqlGpRepository;
            _log = LogManager.GetLogger(GetType());
        }

        public void Intercept(IInvocation invocation)
        {
            invocation.RequireNotNull("invocation");

            var selectedOption = invocation.Arguments.OfType<SyncOption>().FirstOrDefault();
            if (selectedOption != null)
            {
                var otherTypes = _sqlGpRepository.FindSyncRequests(RestApiCode.GetStatus)
                    .Concat(_sqlGpRepository.FindSyncRequests(RestApiCode.GetResults))
                    .Where(x => !x.IsCompleted && x.SyncOption != selectedOption.CurrentOption)
                    .Select(x => x.SyncOption)
                    .Distinct()
                    .ToList();
                if (otherTypes.Any())
                {
                    _log.InfoFormat("Sync type changed to {0}; requests of {1} are still in flight.", selectedOption.CurrentOption, string.Join(", ", otherTypes));
                }
            }

            invocation.Proceed();
        }
    }
}
