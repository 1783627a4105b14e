/*
 * Used when asking for a new session. Every request through this handler is signed by the injected
 * strategy with the stored user name, password and optional company id, then passed on to the
 * inner handler.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace RalveVio.Core.VpAuth
{
    /// <summary>
    /// Signs a request for a new session with the user's credentials (xAuth).
    /// </summary>
    public class XAuthTokenRequestMessageHandler : DelegatingHandler
    {
        private readonly IRequestSigningStrategy _requestSigningStrategy;
        private readonly string _user;
        private readonly string _password;
        private readonly Guid? _companyId;

        public XAuthTokenRequestMessageHandler(HttpMessageHandler innerHandler, IRequestSigningStrategy requestSigningStrategy, string user, string password, Guid? companyId)
            : base(innerHandler)
        {
            _requestSigningStrategy = requestSigningStrategy;
            _user = user;
            _password = password;
            _companyId = companyId;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Nothing is taken back from the strategy, so its signing must act on the request
            // object itself. It runs on every send through this handler.
            _requestSigningStrategy.SignXAuthRequest(request, _user, _password, _companyId);
            return base.SendAsync(request, cancellationToken);
        }
    }
}
