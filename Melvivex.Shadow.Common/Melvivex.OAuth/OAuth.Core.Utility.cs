/*
 * Builds the parts of an OAuth signature base and passes it to a signature method. The parts are
 * the percent-encoding, the normalized URL and the sorted argument string. GenerateSigningString
 * and GenerateSigningStream both normalize the URL with NormalizeUrl and the parameters with
 * GenerateArgumentString. Each joins the upper-cased HTTP method, the URL and the arguments with
 * ampersands. The stream form sends its argument part through PercentEncodingStream instead of
 * UrlEncode. The GenerateSignature overloads forward either a string or a stream to the chosen
 * method, and GenerateKey draws random keys from a cryptographic generator.
 */
namespace Melvivex.OAuth
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.IO;
  using System.Linq;
  using System.Security.Cryptography;
  using System.Text;

  public static class OAuthUtility
  {
#pragma warning disable 1591
    [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
    public static string GenerateArgumentString(IEnumerable<KeyValuePair<string, string>> arguments)
    {
      if (arguments == null)
      {
        throw new ArgumentNullException("arguments");
      }
      // Parameters are sorted with OAuthParameterSortComparer, each key and value is encoded, and
      // the key=value pairs are joined with "&". An empty sequence gives an empty string, and a
      // null key or value makes UrlEncode throw.
      return String.Join("&", arguments.OrderBy(a => a, new OAuthParameterSortComparer()).ToList().Select(kvp => UrlEncode(kvp.Key) + "=" + UrlEncode(kvp.Value)));
    }

    public static string GenerateKey(int length)
    {
      if (length <= 0)
      {
        throw new ArgumentOutOfRangeException("length", "The length must be greater than zero.");
      }
      var rooBytes = new byte[length];
      using (var rooCsp = new RNGCryptoServiceProvider())
      {
        rooCsp.GetBytes(rooBytes);
      }
      var rooKey = new StringBuilder(length + 1);
      foreach (var byt in rooBytes)
      {
        // Each random byte is reduced modulo 62, the alphabet length, to choose a character, so a
        // byte of 200 gives index 14, the letter 'O'. The key therefore has exactly the requested
        // length.
        rooKey.Append("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789"[byt % "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789".Length]);
      }
      return rooKey.ToString();
    }

    [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
    public static string GenerateSignature(IOAuthSignatureMethod signatureMethod, string httpMethod, Uri url, IEnumerable<KeyValuePair<string, string>> signingParameters, string consumerSecret, string tokenSecret)
    {
      // The signing base is built as a stream, so the stream overload of the method's
      // GenerateSignature is the one that gets called.
      var signingStream = GenerateSigningStream(httpMethod, url, signingParameters);
      return GenerateSignature(signatureMethod, signingStream, consumerSecret, tokenSecret);
    }

    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string")]
    public static string GenerateSignature(IOAuthSignatureMethod signatureMethod, string signingString, string consumerSecret, string tokenSecret)
    {
      if (signatureMethod == null)
      {
        throw new ArgumentNullException("signatureMethod");
      }
      return signatureMethod.GenerateSignature(signingString, consumerSecret, tokenSecret);
    }

    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "stream")]
    public static string GenerateSignature(IOAuthSignatureMethod signatureMethod, Stream signingStream, string consumerSecret, string tokenSecret)
    {
      if (signatureMethod == null)
      {
        throw new ArgumentNullException("signatureMethod");
      }
      return signatureMethod.GenerateSignature(signingStream, consumerSecret, tokenSecret);
    }

    [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
    public static string GenerateSigningString(string httpMethod, Uri url, IEnumerable<KeyValuePair<string, string>> signingParameters)
    {
      if (httpMethod == null)
      {
        throw new ArgumentNullException("httpMethod");
      }
      if (url == null)
      {
        throw new ArgumentNullException("url");
      }
      if (signingParameters == null)
      {
        throw new ArgumentNullException("signingParameters");
      }

      var normalizedUrl = NormalizeUrl(url);
      var normalizedArguments = GenerateArgumentString(signingParameters);
      // The already encoded URL and argument string are encoded a second time. An argument string
      // of "a=b%20c" therefore appears as "a%3Db%2520c" in the result.
      return string.Format("{0}&{1}&{2}", UrlEncode(httpMethod.ToUpperInvariant()), UrlEncode(normalizedUrl), UrlEncode(normalizedArguments));
    }

    [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
    public static Stream GenerateSigningStream(string httpMethod, Uri url, IEnumerable<KeyValuePair<string, string>> signingParameters)
    {
      if (httpMethod == null)
      {
        throw new ArgumentNullException("httpMethod");
      }
      if (url == null)
      {
        throw new ArgumentNullException("url");
      }
      if (signingParameters == null)
      {
        throw new ArgumentNullException("signingParameters");
      }

      var normalizedUrl = NormalizeUrl(url);
      var normalizedArguments = GenerateArgumentString(signingParameters);
      // The trailing ampersand belongs to this first part, because the arguments follow in a
      // separate stream.
      var normalizedMain = string.Format("{0}&{1}&", 
        UrlEncode(httpMethod.ToUpperInvariant()), 
        UrlEncode(normalizedUrl));
      // The stream yields the UTF-8 bytes of the method and URL first, then the arguments read
      // through PercentEncodingStream. This keeps the same three-part layout that
      // GenerateSigningString builds as text.
      return new CompositeStream(
        new MemoryStream(Encoding.UTF8.GetBytes(normalizedMain)),
        new PercentEncodingStream(normalizedArguments));
    }

    [SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings")]
    public static string NormalizeUrl(Uri url)
    {
      if (url == null)
      {
        throw new ArgumentNullException("url");
      }
      var ub = new UriBuilder(url);
      // The port is dropped only for http on 80 and https on 443; any other port is kept, so https
      // on 8443 gives ":8443".
      var port = ub.Scheme.Equals("http") && ub.Port == 80
        ? string.Empty
        : ub.Scheme.Equals("https") && ub.Port == 443
          ? string.Empty
          : string.Format(":{0}", ub.Port);
      // An empty path becomes "/", and a path without a leading slash gets one added in front.
      var path = ub.Path.Length == 0
        ? "/"
        : ub.Path[0] != '/'
          ? "/" + ub.Path
          : ub.Path;
      // Query string and fragment are left out, so query values take part in the signature only if
      // the caller puts them in the signing parameters.
      return string.Format("{0}://{1}{2}{3}", ub.Scheme, ub.Host, port, path);
    }

    [SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings")]
    public static string UrlEncode(string parameter)
    {
      if (parameter == null)
      {
        throw new ArgumentNullException("parameter");
      }
      if (parameter.Length == 0)
      {
        return parameter;
      }
      var result = new StringBuilder(parameter.Length * 3);
      foreach (var b in Encoding.UTF8.GetBytes(parameter))
      {
        // Each UTF-8 byte is tested, not each char, so a non-ASCII character such as 'é' becomes
        // two escapes, "%C3%A9".
        var c = (char)b;
        // Only ASCII letters, digits and "-_.~" pass through unencoded.
        if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || "-_.~".ToCharArray().Contains(c))
        {
          result.Append(c);
        }
        else
        {
          // Each UTF-8 byte is written as two hex digits, e.g. ' ' gives "%20".
          result.AppendFormat("%{0:X2}", (int)b);
        }
      }
      return result.ToString();
    }

    /// <summary>
    /// The Unix epoch in UTC, the zero point of Unix time.
    /// </summary>
    public static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
#pragma warning restore 1591
  }
}
