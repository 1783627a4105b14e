/*
 * Extends the base parser's parse and validate steps for xAuth token-credential requests: parsing
 * copies the three x_auth_ values from the request dictionary, and validation requires all of them
 * and accepts only the client_auth mode.
 */
namespace Melvivex.OAuth {
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;

	public class XAuthTokenCredentialsParameterParser : OAuthParameterParserBase<XAuthTokenCredentialsParameters> {
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		protected override void ParseParametersCore(IDictionary<string, string> requestParameters, XAuthTokenCredentialsParameters oauthParameters) {
			// The base step runs first, so its handling of the shared OAuth parameters is kept.
			base.ParseParametersCore(requestParameters, oauthParameters);

			XAuthTokenCredentialsParameters xauthParameters = oauthParameters;
			// Whatever GetValue yields for an absent key is checked for null or empty in
			// ValidateParameters.
			xauthParameters.Mode = GetValue(requestParameters, XAuthTokenCredentialsParameters.XAuthModeName);
			xauthParameters.Password = GetValue(requestParameters, XAuthTokenCredentialsParameters.XAuthPasswordName);
			xauthParameters.UserName = GetValue(requestParameters, XAuthTokenCredentialsParameters.XAuthUserNameName);
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		protected override void ValidateParameters(RequestScheme requestScheme, XAuthTokenCredentialsParameters oauthParameters) {
			base.ValidateParameters(requestScheme, oauthParameters);

			// Each check names the failing parameter; an empty password, for example, fails naming
			// x_auth_password.
			OAuthParameterException.ThrowIfNullOrEmpty(oauthParameters.Mode, XAuthTokenCredentialsParameters.XAuthModeName);
			OAuthParameterException.ThrowIfNullOrEmpty(oauthParameters.Password, XAuthTokenCredentialsParameters.XAuthPasswordName);
			OAuthParameterException.ThrowIfNullOrEmpty(oauthParameters.UserName, XAuthTokenCredentialsParameters.XAuthUserNameName);

			// The match is exact and case-sensitive, so Client_Auth passes the emptiness check
			// above but throws here.
			if(oauthParameters.Mode != "client_auth") {
				throw new OAuthParameterException(Resources.InvalidXAuthMode);
			}
		}
	}
}
