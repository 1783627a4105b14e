namespace Melvivex.OAuth
{
	using System;

	/// <summary>
	/// Base definition of an OAuth 1.0 parameter collection.
	/// </summary>
	public abstract class OAuthParametersBase
	{
		/// <summary>
		/// OAuth consumer key parameter name.
		/// </summary>
		public const string ConsumerKeyName = "oauth_consumer_key";

		/// <summary>
		/// OAuth device id parameter name
		/// </summary>
		public const string DeviceIdName = "oauth_device_id";

		/// <summary>
		/// Number of characters in an OAuth nonce.
		/// </summary>
		public const int NonceLength = 8;

		/// <summary>
		/// OAuth nonce parameter name.
		/// </summary>
		public const string NonceName = "oauth_nonce";

		/// <summary>
		/// OAuth signature method parameter name.
		/// </summary>
		public const string SignatureMethodName = "oauth_signature_method";

		/// <summary>
		/// OAuth signature parameter name.
		/// </summary>
		public const string SignatureName = "oauth_signature";

		/// <summary>
		/// OAuth timestamp parameter name.
		/// </summary>
		public const string TimestampName = "oauth_timestamp";

		/// <summary>
		/// OAuth token parameter name.
		/// </summary>
		public const string TokenName = "oauth_token";

		/// <summary>
		/// OAuth version parameter name.
		/// </summary>
		public const string VersionName = "oauth_version";

		/// <summary>
		/// Gets or sets the OAuth consumer key.
		/// </summary>
		/// <value>
		/// The consumer key.
		/// </value>
		public string ConsumerKey
		{
			// Not validated here. The parsers decide which of these values are required.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the OAuth device id.
		/// </summary>
		/// <value>
		/// The device id.
		/// </value>
		public string DeviceId
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the OAuth nonce.
		/// </summary>
		/// <value>
		/// The OAuth nonce.
		/// </value>
		public string Nonce
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the OAuth signature.
		/// </summary>
		/// <value>
		/// The OAuth signature.
		/// </value>
		public string Signature
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the OAuth signature method.
		/// </summary>
		/// <value>
		/// The OAuth signature method.
		/// </value>
		public IOAuthSignatureMethod SignatureMethod
		{
			// May be null. OAuthUtility.GenerateSignature throws ArgumentNullException when it is
			// passed a null method.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the OAuth timestamp formatted as an UTC DateTime.
		/// </summary>
		/// <value>
		/// The OAuth timestamp.
		/// </value>
		public DateTime? Timestamp
		{
			// Null means no timestamp was supplied. A set value is meant to be a UTC DateTime, and
			// OAuthUtility.Epoch is the UTC reference point.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the OAuth token.
		/// </summary>
		/// <value>
		/// The OAuth token.
		/// </value>
		public string Token
		{
			// OAuthParameterParser and OAuthTokenCredentialsParameterParser both reject a null or
			// empty token during validation.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the OAuth version.
		/// </summary>
		/// <value>
		/// The OAuth version.
		/// </value>
		public string Version
		{
			// No default is set, so the value stays null until it is assigned or parsed.
			get;
			set;
		}
	}
}
