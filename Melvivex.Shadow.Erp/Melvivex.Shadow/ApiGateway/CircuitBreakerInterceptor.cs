/*
 * Castle DynamicProxy interceptor that runs each intercepted call through the circuit breaker by
 * passing invocation.Proceed as the action. Failures in the proxied method therefore trip the
 * breaker and are rethrown.
 */
using Castle.DynamicProxy;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.ApiGateway
{
    public class CircuitBreakerInterceptor : IInterceptor
    {
        private readonly ICircuitBreaker _circuitBreaker;

        public CircuitBreakerInterceptor(ICircuitBreaker circuitBreaker)
        {
            circuitBreaker.RequireNotNull("circuitBreaker");
            _circuitBreaker = circuitBreaker;
        }

        public void Intercept(IInvocation invocation)
        {
            invocation.RequireNotNull("invocation");

            _circuitBreaker.Execute(invocation.Proceed);
        }
    }
}
