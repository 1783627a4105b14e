namespace Melvivex.OAuth.Net
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;

	/// <summary>
	/// Represents a web request for requesting xAuth token credentials.
	/// </summary>
	[SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Serialization is obsolete for HttpWebRequest.")]
	public class XAuthTokenCredentialsRequest : OAuthRequestBase<XAuthTokenCredentialsRequest, XAuthTokenCredentialsRequestContext>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="XAuthTokenCredentialsRequest" /> class.
		/// </summary>
		/// <param name="requestUriString">The request URI string.</param>
		/// <exception cref="System.ArgumentNullException">Thrown if the requestUriString is null.</exception>
		/// <exception cref="System.InvalidOperationException">Thrown if the URI scheme is not HTTPS.</exception>
		/// <exception cref="System.UriFormatException">Thrown if requestUriString is an invalid URI.</exception>
		[SuppressMessage("Microsoft.Usage", "CA2234:PassSystemUriObjectsInsteadOfStrings")]
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string")]
		public XAuthTokenCredentialsRequest(string requestUriString) : this(new Uri(requestUriString))
		{
			// This runs after the Uri constructor has checked for HTTPS. The overridden setters
			// accept only these exact values.
			Request.Method = "POST";
			Request.ContentType = "application/x-www-form-urlencoded";
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="XAuthTokenCredentialsRequest" /> class.
		/// </summary>
		/// <param name="requestUri">The request URI.</param>
		/// <exception cref="System.ArgumentNullException">Thrown if the requestUri is null.</exception>
		/// <exception cref="System.InvalidOperationException">Thrown if the URI scheme is not HTTPS.</exception>
		public XAuthTokenCredentialsRequest(Uri requestUri) : base(requestUri)
		{
			// The base constructor has already run with requestUri before this check is reached.
			if (requestUri == null)
			{
				throw new ArgumentNullException("requestUri");
			}

			// The comparison ignores case, so "https" and "HTTPS" both pass.
			if (requestUri.Scheme.ToUpperInvariant() != "HTTPS")
			{
				throw new InvalidOperationException("xAuth requires an HTTPS request.");
			}
		}

		/// <summary>
		/// Gets or sets the media type of the request body.
		/// </summary>
		/// <returns>
		/// The media type of the request body.
		/// </returns>
		/// <exception cref="System.InvalidOperationException">Thrown if the value is not 'application/x-www-form-urlencoded'.</exception>
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "x-www-form-urlencoded")]
		public override string ContentType
		{
			get
			{
				// The getter is fixed. The setter only validates and stores nothing.
				return "application/x-www-form-urlencoded";
			}

			set
			{
				if (value == null || value.ToUpperInvariant() != "APPLICATION/X-WWW-FORM-URLENCODED")
				{
					throw new InvalidOperationException("xAuth requires the OAuth parameters to be 'application/x-www-form-urlencoded'.");
				}
			}
		}

		/// <summary>
		/// Gets or sets the request method.
		/// </summary>
		/// <value>
		/// The method "POST" must be used when doing an xAuth request.
		/// </value>
		/// <exception cref="System.InvalidOperationException">Thrown if the value is not "POST".</exception>
		public override string Method
		{
			get
			{
				return "POST";
			}

			// Any case of "post" passes, but the getter always returns "POST".
			set
			{
				if (value == null || value.ToUpperInvariant() != "POST")
				{
					throw new InvalidOperationException("xAuth requires the HTTP method to be POST.");
				}
			}
		}

		/// <summary>
		/// Gets or sets the OAuth parameters location.
		/// </summary>
		/// <value>
		/// The OAuth parameters location.
		/// </value>
		/// <exception cref="System.InvalidOperationException">Thrown if the value is not AuthorizationHeader.</exception>
		public override OAuthParameterLocation OAuthParameterLocation
		{
			get
			{
				return OAuthParameterLocation.AuthorizationHeader;
			}

			// The setter only rejects other locations; it does not store the value.
			set
			{
				if (value != OAuthParameterLocation.AuthorizationHeader)
				{
					throw new InvalidOperationException("xAuth requires the OAuth parameters to be in the authorization header.");
				}
			}
		}

		/// <summary>
		/// Collects the OAuth parameters based on the context.
		/// </summary>
		protected override IDictionary<string, string> CollectOAuthParameters()
		{
			IDictionary<string, string> normalizedRequestParameters = base.CollectOAuthParameters();

			// Add throws if the base collection already holds any of these keys. They are added
			// before signing, so the signature covers them.
			normalizedRequestParameters.Add("x_auth_mode", OAuthContext.Mode);
			normalizedRequestParameters.Add("x_auth_password", OAuthContext.Password);
			normalizedRequestParameters.Add("x_auth_username", OAuthContext.UserName);

			return normalizedRequestParameters;
		}

		/// <summary>
		/// Prepares the request before sending it to the server.
		/// </summary>
		protected override void PrepareRequest()
		{
			var normalizedRequestParameters = CollectOAuthParameters();

			string signature = OAuthUtility.GenerateSignature(
				OAuthContext.SignatureMethod,
				Request.Method,
				Request.RequestUri,
				normalizedRequestParameters,
				OAuthContext.ClientSecret,
				OAuthContext.TokenSecret);

			// The signature is added only after it has been computed, so it is never part of its
			// own signing string.
			normalizedRequestParameters.Add(OAuthParametersBase.SignatureName, signature);

			// The split is by key prefix and ignores case. Both queries are lazy and are evaluated
			// when the Add methods consume them.
			var xAuthParameters =
				normalizedRequestParameters.Where(x => x.Key.ToUpperInvariant().StartsWith("X_AUTH_"));

			var oauthParameters =
				normalizedRequestParameters.Where(x => !x.Key.ToUpperInvariant().StartsWith("X_AUTH_"));

			// Add OAuth parameters to header and xAuth parameters to post body.
			AddOAuthParametersToAuthorizationHeader(oauthParameters);
			// The OAuth parameters, including the signature, go to the header. The user name,
			// password and mode go to the form body.
			AddOAuthParametersToForm(xAuthParameters);

			if (RequestStream == null)
			{
				// When no body stream exists, the content length is set to zero explicitly.
				Request.ContentLength = 0;
			}
		}
	}
}
