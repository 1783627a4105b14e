namespace Melvivex.OAuth
{
	using System;

	/// <summary>
	/// Defines a collection of OAuth 1.0 parameters for requesting temporary credentials.
	/// </summary>
	public class OAuthTemporaryCredentialsParameters : OAuthParametersBase
	{
		/// <summary>
		/// OAuth callback parameter name.
		/// </summary>
		public const string CallbackName = "oauth_callback";

		/// <summary>
		/// OAuth callback value indicating an out-of-band (OOB) request.
		/// </summary>
		public const string OutOfBandCallback = "oob";

		/// <summary>
		/// Gets or sets the OAuth callback URL.
		/// </summary>
		/// <value>
		/// The OAuth callback.
		/// </value>
		public Uri Callback
		{
			// Null leaves the callback unset. The out-of-band value is the separate string
			// constant OutOfBandCallback and is not held in this Uri.
			get;
			set;
		}
	}
}
