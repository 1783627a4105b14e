using System.Collections.Generic;

namespace Melvivex.OAuth {
	/// <summary>
	/// Implement this interface to create your own oauth parameter parser.
	/// </summary>
	public interface IOAuthParameterParser {
		/// <summary>
		/// Extend this method to provide the parameter parsing logic.
		/// </summary>
		/// <param name="requestScheme">The http request scheme (used schemes: HTTP / HTTPS).</param>
		/// <param name="requestParameters">Http request parameters.</param>
		/// <returns>An object containing the parsed parameters.</returns>
		OAuthParametersBase ParseParameters(RequestScheme requestScheme, IDictionary<string, string> requestParameters);
	}
}
