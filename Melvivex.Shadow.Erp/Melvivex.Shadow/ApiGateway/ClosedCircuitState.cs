/*
 * The breaker's starting state, held as one shared instance. Guard and Succeed do nothing, so
 * calls pass freely, and Trip hands control to the open state.
 */
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.ApiGateway
{
    public class ClosedCircuitState : ICircuitState
    {
        private static readonly ICircuitState _circuitState = new ClosedCircuitState();

        private ClosedCircuitState() { }

        public static ICircuitState Instance { get { return _circuitState; } }

        public void Guard(ICircuitBreaker circuitBreaker)
        {
        }

        public void Succeed(ICircuitBreaker circuitBreaker)
        {
        }

        /// <summary>
        /// Any single failure opens the circuit; there is no failure count.
        /// </summary>
        public void Trip(ICircuitBreaker circuitBreaker)
        {
            circuitBreaker.RequireNotNull("circuitBreaker");
            // Reading OpenCircuitState.Instance also restarts its 60 s wait, so the wait begins at
            // this trip.
            circuitBreaker.CurrentState = OpenCircuitState.Instance;
        }
    }
}
