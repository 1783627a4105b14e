namespace Melvivex.OAuth {
	using System;
	using System.Globalization;

	/// <summary>
	/// Thrown when an OAuth request parameter is missing or invalid.
	/// </summary>
	[Serializable]
	public class OAuthParameterException : Exception {
		public OAuthParameterException(string message) : base(message) {
		}

		public static void ThrowIfNullOrEmpty(string value, string parameterName) {
			if(string.IsNullOrEmpty(value)) {
				throw new OAuthParameterException(string.Format(CultureInfo.InvariantCulture, "The {0} parameter is missing.", parameterName));
			}
		}
	}
}
