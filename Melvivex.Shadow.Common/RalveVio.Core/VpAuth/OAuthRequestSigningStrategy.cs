using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using Melvivex.OAuth;
using Melvivex.Shadow.OAuth;

namespace RalveVio.Core.VpAuth
{
    /// <summary>
    /// Signs xAuth requests with OAuth 1.0 HMAC-SHA256 under the client's consumer key and secret.
    /// The OAuth and xAuth parameters, with the signature, travel in the authorization header,
    /// because the body of a session request is its JSON resource.
    /// </summary>
    public class OAuthRequestSigningStrategy : IRequestSigningStrategy
    {
        public const string XAuthMode = "client_auth";

        private readonly string _consumerKey;
        private readonly string _consumerSecret;
        private readonly IOAuthSignatureMethod _signatureMethod = new HashingMessageSigner();

        public OAuthRequestSigningStrategy(string consumerKey, string consumerSecret)
        {
            _consumerKey = consumerKey;
            _consumerSecret = consumerSecret;
        }

        public void SignXAuthRequest(HttpRequestMessage request, string userName, string password, Guid? companyId)
        {
            var parameters = new Dictionary<string, string>
            {
                { OAuthParametersBase.ConsumerKeyName, _consumerKey },
                { OAuthParametersBase.NonceName, OAuthUtility.GenerateKey(OAuthParametersBase.NonceLength) },
                { OAuthParametersBase.SignatureMethodName, _signatureMethod.Name },
                { OAuthParametersBase.TimestampName, ((long)(DateTime.UtcNow - OAuthUtility.Epoch).TotalSeconds).ToString(CultureInfo.InvariantCulture) },
                { OAuthParametersBase.VersionName, "1.0" },
                { XAuthTokenCredentialsParameters.XAuthModeName, XAuthMode },
                { XAuthTokenCredentialsParameters.XAuthUserNameName, userName },
                { XAuthTokenCredentialsParameters.XAuthPasswordName, password }
            };
            if (companyId.HasValue)
                parameters.Add(XAuthTokenCredentialsParameters.XAuthCompanyId, companyId.Value.ToString());

            // The signature is added after it is made, so it is not part of its own signing string.
            parameters.Add(OAuthParametersBase.SignatureName,
                OAuthUtility.GenerateSignature(_signatureMethod, request.Method.Method, request.RequestUri, parameters, _consumerSecret, string.Empty));
            request.Headers.Authorization = VpAuthMessageHandler.CreateOAuthHeader(parameters);
        }
    }
}
