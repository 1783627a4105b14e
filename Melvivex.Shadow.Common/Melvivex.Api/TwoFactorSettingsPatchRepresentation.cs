namespace Melvivex.Api
{
    /// <summary>
    /// Grouping together the TwoFactorSettingsResource object with the two factor authentication code and the resend code flag (for cases where the user has lost their current code or didn't receive it)
    /// </summary>
    public class TwoFactorSettingsPatchRepresentation : TwoFactorSettingsResource
    {
        /// <summary>
        /// ResendCode asks for a new code instead of checking AuthenticationCode.
        /// </summary>
        public bool ResendCode { get; set; }

        public string AuthenticationCode { get; set; }

        /// <summary>
        /// Session is returned so the login can continue once the code is accepted.
        /// </summary>
        public SessionResource Session { get; set; }
    }
}
