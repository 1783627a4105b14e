namespace Melvivex.OAuth
{
	using System;

	/// <summary>
	/// Represents an OAuth response that contains token credentials.
	/// </summary>
	public class OAuthTokenCredentialsResponse
	{
		/// <summary>
		/// OAuth token parameter name.
		/// </summary>
		public const string TokenName = "oauth_token";

		/// <summary>
		/// OAuth token secret parameter name.
		/// </summary>
		public const string TokenSecretName = "oauth_token_secret";

		public OAuthTokenCredentialsResponse(string token, string tokenSecret)
		{
			if (token == null)
			{
				throw new ArgumentNullException("token");
			}

			if (tokenSecret == null)
			{
				throw new ArgumentNullException("tokenSecret");
			}

			Token = token;
			TokenSecret = tokenSecret;
		}

		public string Token { get; private set; }

		public string TokenSecret { get; private set; }
	}
}
