/*
 * Token-credential response for xAuth; the parameterless constructor starts the token and secret
 * as empty strings.
 */
namespace Melvivex.OAuth {
	public class XAuthTokenCredentialsResponse : OAuthTokenCredentialsResponse {
		public XAuthTokenCredentialsResponse() : base(string.Empty, string.Empty) {
		}

		public XAuthTokenCredentialsResponse(string token, string tokenSecret) : base(token, tokenSecret) {
		}
	}
}
