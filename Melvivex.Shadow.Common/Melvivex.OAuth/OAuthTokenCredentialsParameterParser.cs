namespace Melvivex.OAuth
{
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;

	/// <summary>
	/// Represents a parser that can parse OAuth 1.0 token or user credential parameters based on a request scheme.
	/// </summary>
	public class OAuthTokenCredentialsParameterParser : OAuthParameterParserBase<OAuthTokenCredentialsParameters>
	{
		/// <summary>
		/// Parses the parameters based on the default OAuth 1.0 specification. Intended to be overridden in derived classes.
		/// </summary>
		/// <param name="requestParameters">The request parameters.</param>
		/// <param name="oauthParameters">The OAuth 1.0 parameter collection.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		protected override void ParseParametersCore(IDictionary<string, string> requestParameters, OAuthTokenCredentialsParameters oauthParameters)
		{
			// The base parse fills the common OAuth fields first. This override only adds the
			// verifier.
			base.ParseParametersCore(requestParameters, oauthParameters);

			OAuthTokenCredentialsParameters parameters = oauthParameters;

			// The verifier is read from the same request parameter dictionary, under the name
			// "oauth_verifier".
			parameters.Verifier = GetValue(requestParameters, OAuthTokenCredentialsParameters.VerifierName);
		}

		/// <summary>
		/// Applies validation rules based on the default OAuth 1.0 specification to a collection of request parameters. Intended to be overridden in derived classes.
		/// </summary>
		/// <param name="requestScheme">The request scheme.</param>
		/// <param name="oauthParameters">The OAuth 1.0 parameter collection.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		protected override void ValidateParameters(RequestScheme requestScheme, OAuthTokenCredentialsParameters oauthParameters)
		{
			// Base validation runs before the checks below, so its failures are reported first.
			base.ValidateParameters(requestScheme, oauthParameters);

			// The verifier is checked before the token, so a request that lacks both reports the
			// verifier.
			OAuthParameterException.ThrowIfNullOrEmpty(oauthParameters.Verifier, OAuthTokenCredentialsParameters.VerifierName);
			OAuthParameterException.ThrowIfNullOrEmpty(oauthParameters.Token, OAuthParametersBase.TokenName);
		}
	}
}
