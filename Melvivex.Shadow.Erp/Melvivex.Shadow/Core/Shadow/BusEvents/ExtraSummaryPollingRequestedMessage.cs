/*
 * Message type with no data, posted only to request extra summary polling.
 */
namespace Melvivex.Shadow.Core.Shadow.BusEvents
{
    public class ExtraSummaryPollingRequestedMessage
    {
    }
}
