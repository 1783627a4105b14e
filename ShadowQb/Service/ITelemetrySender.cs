/*
 * A single parameterless Execute; what is sent, and when, belongs to implementers.
 */
namespace Melvivex.Shadow.Service
{
    public interface ITelemetrySender
    {
        void Execute();
    }
}
