/*
 * Holds the outcome of one bulk API call. ResponseStream builds a fresh UTF-8 MemoryStream from
 * ResponseString on every read, so the getter throws while ResponseString is null.
 */
using System.IO;
using System.Text;

namespace Melvivex.Shadow.ApiGateway
{
    public class ApiResponse : IApiResponse
    {
        public bool Success { get; set; }
        public bool Expired { get; set; }
        public bool Malformed { get; set; }
        public string NextUrl { get; set; }
        public string Message { get; set; }
        public Stream ResponseStream => new MemoryStream(Encoding.UTF8.GetBytes(ResponseString));
        public string ResponseString { get; set; }
    }
}
