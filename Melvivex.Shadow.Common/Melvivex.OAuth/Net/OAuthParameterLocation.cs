namespace Melvivex.OAuth.Net {
	/// <summary>
	/// Specifies the location of OAuth parameters in a message.
	/// </summary>
	public enum OAuthParameterLocation {
		/// <summary>
		/// Indicates that OAuth parameters are included in an Authorization header.
		/// </summary>
		AuthorizationHeader,
		/// <summary>
		/// Indicates that OAuth parameters are included in a query string.
		/// </summary>
		QueryString,
		/// <summary>
		/// Indicates that OAuth parameters are included in the body of a POST request.
		/// </summary>
		Form
	}
}
