using System;
using System.Net.Http;

namespace RalveVio.Core.VpAuth
{
    /// <summary>
    /// The signed-in session with the web service: sign-in and sign-out, who is signed in for
    /// which company, and the authenticated requests.
    /// </summary>
    public interface IVpSession
    {
        Guid UserId { get; }

        string UserName { get; }

        Guid CompanyId { get; }

        string CompanyName { get; }

        bool IsConnected { get; }

        bool IsSwitchCompaniesAvailable { get; }

        void SignIn();

        void SignOut();

        void SwitchCompany();

        string[] GetUserPermissions();

        HttpResponseMessage Get(Uri uri);

        /// <summary>
        /// Returns the body of a successful reply; any other status throws an AggregateException
        /// around an HttpRequestException.
        /// </summary>
        string GetString(Uri uri);

        HttpResponseMessage Post(Uri uri, byte[] content);

        HttpResponseMessage PostAsJson(string uri, object value);

        HttpResponseMessage PutAsJson(string uri, object value);

        HttpResponseMessage Put(Uri uri);

        HttpResponseMessage Delete(Uri uri);
    }
}
