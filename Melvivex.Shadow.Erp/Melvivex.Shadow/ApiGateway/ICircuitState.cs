
/*
 * State of a circuit breaker, which guards calls and handles successes or trips.
 */
namespace Melvivex.Shadow.ApiGateway
{
    public interface ICircuitState
    {
        void Guard(ICircuitBreaker circuitBreaker);
        void Succeed(ICircuitBreaker circuitBreaker);
        void Trip(ICircuitBreaker circuitBreaker);
    }
}
