/*
 * Holds the telemetry event names as constants, one per area or area-and-action pair, grouped
 * loosely by area rather than sorted.
 */
namespace Melvivex.Shadow.Core.Diagnostics
{
    /// <summary>
    /// Const strings are compiled into the assemblies that reference them, so a changed value takes
    /// effect there only after they are rebuilt. Each name is the TalriBex prefix, then an area,
    /// then an optional action, as in TalriBex.SignIn.NextClicked.
    /// </summary>
    public static class TelemetryEventNames
    {
        /// <summary>
        /// These two carry only an area with no action, and their last segments match the values in
        /// TelemetryErrorTypes.
        /// </summary>
        public const string Exception = "TalriBex.Exception";
        public const string Error = "TalriBex.Error";

        /// <summary>
        /// Member names start with Wizard, but the values drop it and go straight from the prefix
        /// to the area.
        /// </summary>
        public const string WizardSignInResendEmailVerificationClicked = "TalriBex.SignIn.ResendEmailVerificationClicked";
        public const string WizardSignInGetRequestToken = "TalriBex.SignIn.GetRequestToken";

        public const string MessageBoxYesNo = "TalriBex.MessageBox.YesNo";

        /// <summary>
        /// The bare SignIn area with no action; the SignIn entries that do have an action are split
        /// across several groups here.
        /// </summary>
        public const string WizardSignIn = "TalriBex.SignIn";

        public const string MessageBoxOk = "TalriBex.MessageBox.Ok";
        public const string WizardWelcome = "TalriBex.Welcome";

        public const string WizardSignInAuthorize = "TalriBex.SignIn.Authorize";
        public const string WizardSignInError = "TalriBex.SignIn.Error";
        public const string WizardSignInGetAccessToken = "TalriBex.SignIn.GetAccessToken";

        public const string WizardSignInTryAgainClicked = "TalriBex.SignIn.TryAgainClicked";
        public const string WizardSignInNextClicked = "TalriBex.SignIn.NextClicked";
        public const string WizardSecurityQuestionsNextClicked = "TalriBex.SecurityQuestions.NextClicked";
        public const string WizardAuthenticationCodeNextClicked = "TalriBex.AuthenticationCode.NextClicked";
        public const string WizardKickExistingSessionKickClicked = "TalriBex.KickExistingSession.KickClicked";
        public const string WizardKickExistingSessionSignOutClicked = "TalriBex.KickExistingSession.SignOutClicked";
        public const string MainWindowReinitialize = "TalriBex.MainWindow.Reinitialize";
        public const string MainWindowSignOut = "TalriBex.MainWindow.SignOut";
        public const string SyncUserDoesNotHavePermission = "TalriBex.Sync.UserDoesNotHavePermission";
        /// <summary>
        /// Unlike the member name, this value has no User segment after Sync, so look events up by
        /// value.
        /// </summary>
        public const string SyncUserTermsAndConditionsChanged = "TalriBex.Sync.TermsAndConditionsChanged";
    }
}
