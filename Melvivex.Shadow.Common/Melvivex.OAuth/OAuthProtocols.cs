/*
 * Lists the kinds of OAuth request and the two request schemes, HTTP and HTTPS.
 */
namespace Melvivex.OAuth
{
  public enum OAuthRequestType
  {
    Temporary,
    Token,
    Authenticated,
    XAuth
  }

#pragma warning disable 1591
  public enum RequestScheme
  {
    Http = 0,
    Https = 1
  }
#pragma warning restore 1591
}
