namespace Melvivex.OAuth
{
	/// <summary>
	/// Defines an OAuth 1.0 parameter collection.
	/// </summary>
	public class OAuthParameters : OAuthParametersBase
	{
	}
}
