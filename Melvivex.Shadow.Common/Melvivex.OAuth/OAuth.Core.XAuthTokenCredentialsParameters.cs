/*
 * Holds the xAuth request fields on top of the common OAuth parameters. The constants are the
 * request parameter names that the parser reads each property from.
 */
namespace Melvivex.OAuth
{
  public class XAuthTokenCredentialsParameters : OAuthParametersBase
  {
    public const string XAuthModeName = "x_auth_mode";
    public const string XAuthPasswordName = "x_auth_password";
    public const string XAuthUserNameName = "x_auth_username";
    public const string XAuthCompanyId = "x_auth_companyId";

    public string Mode
    {
      get;
      set;
    }

    public string Password
    {
      get;
      set;
    }

    public string UserName
    {
      get;
      set;
    }

    public string CompanyId
    {
      get;
      set;
    }
  }
}
