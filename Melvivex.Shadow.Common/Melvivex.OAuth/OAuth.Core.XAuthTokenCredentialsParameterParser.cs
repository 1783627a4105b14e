/*
 * Reads the xAuth fields from request parameters into XAuthTokenCredentialsParameters and then
 * checks them, after the base class has handled the common OAuth fields. Parsing copies the mode,
 * password, user name and company id. Validation requires a non-empty mode, password and user
 * name, and accepts only the mode "client_auth".
 */
namespace Melvivex.OAuth
{
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;

  public class XAuthTokenCredentialsParameterParser : OAuthParameterParserBase<XAuthTokenCredentialsParameters>
  {
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
    protected override void ParseParametersCore(IDictionary<string, string> requestParameters, XAuthTokenCredentialsParameters oauthParameters)
    {
      // The base call runs first, so the shared OAuth fields are filled in before the xAuth ones.
      base.ParseParametersCore(requestParameters, oauthParameters);
      oauthParameters.Mode = GetValue(requestParameters, XAuthTokenCredentialsParameters.XAuthModeName);
      oauthParameters.Password = GetValue(requestParameters, XAuthTokenCredentialsParameters.XAuthPasswordName);
      oauthParameters.UserName = GetValue(requestParameters, XAuthTokenCredentialsParameters.XAuthUserNameName);
      // The company id is read here, but ValidateParameters does not require it.
      oauthParameters.CompanyId = GetValue(requestParameters, XAuthTokenCredentialsParameters.XAuthCompanyId);
    }

    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
    protected override void ValidateParameters(RequestScheme requestScheme, XAuthTokenCredentialsParameters oauthParameters)
    {
      base.ValidateParameters(requestScheme, oauthParameters);
      OAuthParameterException.ThrowIfNullOrEmpty(oauthParameters.Mode, XAuthTokenCredentialsParameters.XAuthModeName);
      OAuthParameterException.ThrowIfNullOrEmpty(oauthParameters.Password, XAuthTokenCredentialsParameters.XAuthPasswordName);
      OAuthParameterException.ThrowIfNullOrEmpty(oauthParameters.UserName, XAuthTokenCredentialsParameters.XAuthUserNameName);
      // This check comes after the empty checks, so a missing mode reports the parameter name
      // instead of the invalid-mode message.
      if (oauthParameters.Mode != "client_auth")
      {
        throw new OAuthParameterException(Resources.InvalidXAuthMode);
      }
    }
  }
}
