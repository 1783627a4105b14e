using System.Net.Http;

namespace RalveVio.Core.VpAuth
{
    /// <summary>
    /// Makes a request's body ready to be sent more than once.
    /// </summary>
    public interface IRetryBufferSetter
    {
        void SetRetryBuffer(HttpRequestMessage request);
    }
}
