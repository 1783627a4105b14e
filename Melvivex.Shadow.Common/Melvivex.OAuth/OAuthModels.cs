/*
 * Enums for the kind of OAuth request and its HTTP or HTTPS scheme.
 */
namespace Melvivex.OAuth {
	public enum OAuthRequestType {
		Temporary,
		Token,
		Authenticated,
		XAuth
	}

	public enum RequestScheme {
		Http, Https
	}
}
