/*
 * Holds the parsed xAuth mode, password and user name beside the common OAuth parameters, with
 * constants giving their request names.
 */
namespace Melvivex.OAuth {
	public class XAuthTokenCredentialsParameters : OAuthParametersBase {
		public const string XAuthModeName = "x_auth_mode";
		public const string XAuthPasswordName = "x_auth_password";
		public const string XAuthUserNameName = "x_auth_username";

		public string Mode { get; set; }
		public string Password { get; set; }
		public string UserName { get; set; }
	}
}
