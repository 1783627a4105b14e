/*
 * Handles one sync response, given its XML reader, request id and raw payload.
 */
using System.Xml;

namespace Melvivex.Shadow.Dynamics.Handlers.ResponseHandlers
{
    public interface ISyncResponseHandler
    {
        void HandleResponse(XmlReader reader, int syncRequestId, string payload);
    }
}
