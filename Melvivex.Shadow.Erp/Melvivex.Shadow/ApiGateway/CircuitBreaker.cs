/*
 * Runs an action or function through the current circuit state. The state's Guard runs first and
 * may throw or switch states. Succeed or Trip is then called on whichever state is current after
 * the call, and any exception is rethrown to the caller.
 */
using System;
using Castle.DynamicProxy;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.ApiGateway
{
    public class CircuitBreaker : ICircuitBreaker
    {
        private ICircuitState _circuitState;

        public CircuitBreaker()
        {
            _circuitState = ClosedCircuitState.Instance;
        }

        public ICircuitState CurrentState
        {
            get
            {
                return _circuitState;
            }

            set
            {
                _circuitState = value;
            }
        }

        public void Execute(Action action)
        {
            action.RequireNotNull("action");

            _circuitState.Guard(this);

            try
            {
                action();

                // The field is read again here, so after OpenCircuitState.Guard has moved to
                // half-open, this success is handled by the half-open state and closes the
                // circuit.
                _circuitState.Succeed(this);
            }
            catch (Exception)
            {
                _circuitState.Trip(this);

                throw;
            }

        }
        
        public T Execute<T>(Func<T> function)
        {
            function.RequireNotNull("function");

            _circuitState.Guard(this);

            try
            {
                T result = function();

                _circuitState.Succeed(this);

                return result;
            }
            catch (Exception)
            {
                _circuitState.Trip(this);

                throw;
            }
        }
    }
}
