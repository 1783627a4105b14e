namespace Melvivex.OAuth.Net
{
	/// <summary>
	/// What an xAuth token request signs and sends: the user's name and password, the consumer's
	/// key, and the secrets the signature is made with.
	/// </summary>
	public class XAuthTokenCredentialsRequestContext : XAuthTokenCredentialsParameters
	{
		public XAuthTokenCredentialsRequestContext()
		{
			// The only mode the server accepts.
			Mode = "client_auth";
			TokenSecret = string.Empty;
		}

		public string ClientSecret { get; set; }

		public string TokenSecret { get; set; }
	}
}
