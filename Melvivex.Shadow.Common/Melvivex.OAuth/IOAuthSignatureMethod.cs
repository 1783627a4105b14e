namespace Melvivex.OAuth {
	/// <summary>
	/// A way of signing an OAuth 1.0 signing string with the consumer and token secrets.
	/// </summary>
	public interface IOAuthSignatureMethod {
		/// <summary>
		/// The value sent as oauth_signature_method, e.g. "PLAINTEXT".
		/// </summary>
		string Name { get; }

		string GenerateSignature(string signingString, string consumerSecret, string tokenSecret);
	}
}
