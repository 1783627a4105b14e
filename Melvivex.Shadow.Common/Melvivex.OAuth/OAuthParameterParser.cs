namespace Melvivex.OAuth
{
	using System;

	/// <summary>
	/// Represents a parser that can parse OAuth 1.0 parameters based on a request scheme.
	/// </summary>
	public class OAuthParameterParser : OAuthParameterParserBase<OAuthParameters>
	{
		/// <summary>
		/// Applies validation rules based on the default OAuth 1.0 specification to a collection of request parameters.
		/// Intended to be overridden in derived classes.
		/// </summary>
		/// <param name="requestScheme">The request scheme.</param>
		/// <param name="oauthParameters">The OAuth 1.0 parameter collection.</param>
		protected override void ValidateParameters(RequestScheme requestScheme, OAuthParameters oauthParameters)
		{
			// The check comes before the base call so that a null collection is reported by its
			// parameter name.
			if (oauthParameters == null)
			{
				throw new ArgumentNullException("oauthParameters");
			}

			// The base rules run first, so their exceptions are raised before the token check.
			base.ValidateParameters(requestScheme, oauthParameters);

			// Null and empty are both rejected, so a token is required for every request this
			// parser accepts.
			OAuthParameterException.ThrowIfNullOrEmpty(oauthParameters.Token, OAuthParametersBase.TokenName);
		}
	}
}
