/*
 * Token credentials response for xAuth; the parameterless constructor starts with an empty token
 * and an empty token secret.
 */
namespace Melvivex.OAuth
{
  public class XAuthTokenCredentialsResponse : OAuthTokenCredentialsResponse
  {
    public XAuthTokenCredentialsResponse()
      : base(string.Empty, string.Empty)
    {
    }

    public XAuthTokenCredentialsResponse(string token, string tokenSecret)
      : base(token, tokenSecret)
    {
    }
  }
}
