namespace Melvivex.OAuth
{
	/// <summary>
	/// Defines a collection of OAuth 1.0 parameters for requesting token or user credentials.
	/// </summary>
	public class OAuthTokenCredentialsParameters : OAuthParametersBase
	{
		/// <summary>
		/// OAuth verifier parameter name.
		/// </summary>
		public const string VerifierName = "oauth_verifier";

		/// <summary>
		/// Gets or sets the verification code provided by the server to the client.
		/// </summary>
		/// <value>
		/// The verification code.
		/// </value>
		public string Verifier
		{
			// OAuthTokenCredentialsParameterParser rejects a null or empty verifier during
			// validation.
			get;
			set;
		}
	}
}
