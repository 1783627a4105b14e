/*
 * Singleton state that rejects calls for 60 seconds after the circuit opens, then lets the next
 * call through as a trial by switching to half-open. The wait restarts whenever Instance is read,
 * because the getter resets the shared start time.
 */
using System;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.ApiGateway
{
    public class OpenCircuitState : ICircuitState
    {
        private static readonly OpenCircuitState _circuitState = new OpenCircuitState();
        private const int WaitInterval = 60000;
        private DateTime _beginTime;
        
        private OpenCircuitState() { }

        public static ICircuitState Instance
        {
            get
            {
                _circuitState.SetStartTime();
                return _circuitState;
            }
        }

        public void Guard(ICircuitBreaker circuitBreaker)
        {
            circuitBreaker.RequireNotNull("circuitBreaker");
            
            // For example, if the circuit opened at t=0, a call at t=30 s throws, while a call at
            // t=61 s proceeds under the half-open state.
            if(_beginTime.AddMilliseconds(WaitInterval) < DateTime.Now)
            {
                circuitBreaker.CurrentState = HalfOpenCircuitState.Instance;
                return;
            }
            throw new ApiConnectionException("API gateway is currently unavailable");
        }

        public void Succeed(ICircuitBreaker circuitBreaker)
        {
            circuitBreaker.RequireNotNull("circuitBreaker");

            circuitBreaker.CurrentState = ClosedCircuitState.Instance;
        }

        public void Trip(ICircuitBreaker circuitBreaker)
        {
            circuitBreaker.RequireNotNull("circuitBreaker");

            circuitBreaker.CurrentState = Instance;
        }

        private void SetStartTime()
        {
            _beginTime = DateTime.Now;
        }
    }
}
