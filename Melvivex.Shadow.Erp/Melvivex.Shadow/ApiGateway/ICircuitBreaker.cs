/*
 * Runs an action through a circuit breaker whose current state can be replaced.
 */
using Castle.DynamicProxy;
using System;

namespace Melvivex.Shadow.ApiGateway
{
    public interface ICircuitBreaker
    {
        ICircuitState CurrentState { get; set; }
        void Execute(Action action);
    }
}
