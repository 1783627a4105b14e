/*
 * Contracts for turning request parameters into OAuth parameters for a given scheme, and for
 * validating the credentials held in a credentials context.
 */
namespace Melvivex.OAuth
{
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Security.Cryptography;

  public interface IOAuthParameterParser
  {
    OAuthParametersBase ParseParameters(RequestScheme requestScheme, IDictionary<string, string> requestParameters);
  }

  public interface IOAuthCredentialsValidator
  {
    void Validate(OAuthCredentialsContext credentialsContext);
  }
}
