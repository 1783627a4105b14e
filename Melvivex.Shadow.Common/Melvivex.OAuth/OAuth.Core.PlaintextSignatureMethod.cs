/*
 * Builds a plaintext OAuth signature by URL-encoding the consumer secret and the token secret and
 * joining them with an ampersand. The signing string must not be null, but its content is not
 * used.
 */
namespace Melvivex.OAuth
{
  using System;

  public class PlaintextSignatureMethod : OAuthSignatureMethod
  {
#pragma warning disable 1591
    public override string GenerateSignature(string signingString, string consumerSecret, string tokenSecret)
    {
      if (signingString == null)
      {
        throw new ArgumentNullException("signingString");
      }
      if (consumerSecret == null)
      {
        throw new ArgumentNullException("consumerSecret");
      }
      if (tokenSecret == null)
      {
        throw new ArgumentNullException("tokenSecret");
      }
      // Empty secrets still keep the separator: secrets "a b" and "" give "a%20b&", because
      // UrlEncode returns an empty string unchanged.
      return string.Format("{0}&{1}", OAuthUtility.UrlEncode(consumerSecret), OAuthUtility.UrlEncode(tokenSecret));
    }

    public override string ToString()
    {
      return this.Name;
    }
#pragma warning restore 1591
  }
}
