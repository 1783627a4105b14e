namespace Melvivex.OAuth {
	/// <summary>
	/// Implement this interface to create your own OAuth credentials validator.
	/// </summary>
	public interface IOAuthCredentialsValidator {
		/// <summary>
		/// Extend this method to provide the logic to validate OAuth credentials.
		/// </summary>
		/// <exception cref="OAuthException">Should throw an OAuthException, preferrably using OAuthError.InvalidSignature, when an OAuth credential validation fails.</exception>
		/// <param name="credentialsContext">The context for credential validation.</param>
		void Validate(OAuthCredentialsContext credentialsContext);
	}
}
