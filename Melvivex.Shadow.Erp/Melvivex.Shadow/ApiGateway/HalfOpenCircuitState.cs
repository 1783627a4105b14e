/*
 * Singleton state used once the open wait has elapsed. It rejects every further Guard call with an
 * ApiConnectionException, closes the circuit when the trial call succeeds, and reopens it when the
 * trial call fails.
 */
using log4net;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.ApiGateway
{
    public class HalfOpenCircuitState : ICircuitState
    {
        private static readonly HalfOpenCircuitState _instance = new HalfOpenCircuitState();

        private readonly ILog _log;

        private HalfOpenCircuitState()
        {
            _log = LogManager.GetLogger(GetType());
        }

        public static ICircuitState Instance { get { return _instance; } }

        public void Guard(ICircuitBreaker circuitBreaker)
        {
            _log.Error("Bulk API half open - Guard failed.");
            throw new ApiConnectionException("Only one API request is allowed at this time");
        }

        public void Succeed(ICircuitBreaker circuitBreaker)
        {
            circuitBreaker.RequireNotNull("circuitBreaker");

            circuitBreaker.CurrentState = ClosedCircuitState.Instance;
        }

        public void Trip(ICircuitBreaker circuitBreaker)
        {
            circuitBreaker.RequireNotNull("circuitBreaker");

            // Reading OpenCircuitState.Instance restarts its 60-second wait from the current time.
            circuitBreaker.CurrentState = OpenCircuitState.Instance;
        }
    }
}
