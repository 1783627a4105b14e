namespace Melvivex.OAuth
{
	using System;

	/// <summary>
	/// Represents an OAuth response that contains temporary credentials.
	/// </summary>
	public class OAuthTemporaryCredentialsResponse
	{
		/// <summary>
		/// OAuth callback confirmed parameter name.
		/// </summary>
		public const string CallbackConfirmedName = "oauth_callback_confirmed";

		/// <summary>
		/// OAuth token parameter name.
		/// </summary>
		public const string TokenName = "oauth_token";

		/// <summary>
		/// OAuth token secret parameter name.
		/// </summary>
		public const string TokenSecretName = "oauth_token_secret";

		#region Private Fields

		/// <summary>
		/// Never null: the constructors and the setter only ever store a non-null value.
		/// </summary>
		private string _token;

		private string _tokenSecret;

		#endregion Private Fields

		/// <summary>
		/// Initializes a new instance of the <see cref="OAuthTemporaryCredentialsResponse" /> class.
		/// </summary>
		public OAuthTemporaryCredentialsResponse()
			: this(string.Empty, string.Empty)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OAuthTemporaryCredentialsResponse" /> class.
		/// </summary>
		/// <param name="token">Request token.</param>
		/// <param name="tokenSecret">The token secret.</param>
		public OAuthTemporaryCredentialsResponse(string token, string tokenSecret)
		{
			// Both assignments go through the property setters, so a null token or secret throws
			// here as well. The parameterless constructor passes empty strings, which the setters
			// accept.
			Token = token;
			TokenSecret = tokenSecret;
		}

		/// <summary>
		/// Gets a value indicating whether the callback is confirmed. In OAuth 1.0a, this value is always true.
		/// </summary>
		/// <value>
		/// Always true.
		/// </value>
		public static bool CallbackConfirmed
		{
			get
			{
				// This is fixed and does not depend on any instance; the class has no field
				// backing it.
				return true;
			}
		}

		/// <summary>
		/// Gets or sets the OAuth token.
		/// </summary>
		/// <value>
		/// The OAuth token for temporary credentials.
		/// </value>
		/// <exception cref="System.ArgumentNullException">Thrown if the value is null.</exception>
		public string Token
		{
			get
			{
				return _token;
			}

			set
			{
				// Only null is rejected. An empty string is accepted, and it is the value the
				// parameterless constructor sets.
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				_token = value;
			}
		}

		/// <summary>
		/// Gets or sets the OAuth token secret.
		/// </summary>
		/// <value>
		/// The OAuth token secret for temporary credentials.
		/// </value>
		/// <exception cref="System.ArgumentNullException">Thrown if the value is null.</exception>
		public string TokenSecret
		{
			get
			{
				return _tokenSecret;
			}
			
			set
			{
				// Same rule as Token: null throws, and an empty string is stored as given.
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				_tokenSecret = value;
			}
		}
	}
}
