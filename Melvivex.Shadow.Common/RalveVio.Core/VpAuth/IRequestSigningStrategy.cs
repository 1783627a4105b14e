using System;
using System.Net.Http;

namespace RalveVio.Core.VpAuth
{
    /// <summary>
    /// Signs the requests that carry the user's credentials (xAuth).
    /// </summary>
    public interface IRequestSigningStrategy
    {
        void SignXAuthRequest(HttpRequestMessage request, string userName, string password, Guid? companyId);
    }
}
