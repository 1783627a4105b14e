/*
 * A web service response: outcome flags, a follow-up URL, a message, and the body as a stream or
 * string.
 */
using System.IO;
using System.Text;

namespace Melvivex.Shadow.ApiGateway
{
    public interface IApiResponse
    {
        bool Success { get; set; }
        bool Expired { get; set; }
        bool Malformed { get; set; }
        string NextUrl { get; set; }
        string Message { get; set; }
        Stream ResponseStream { get; }
        string ResponseString { get; set; }
    }
}
