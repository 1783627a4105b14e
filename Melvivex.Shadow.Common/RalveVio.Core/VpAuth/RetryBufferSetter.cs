using System.Net.Http;

namespace RalveVio.Core.VpAuth
{
    /// <summary>
    /// Buffers the request body in memory, so the transport can send it again when the server
    /// answers with a redirect or an authentication challenge.
    /// </summary>
    public class RetryBufferSetter : IRetryBufferSetter
    {
        public void SetRetryBuffer(HttpRequestMessage request)
        {
            if (request.Content != null)
                request.Content.LoadIntoBufferAsync().Wait();
        }
    }
}
