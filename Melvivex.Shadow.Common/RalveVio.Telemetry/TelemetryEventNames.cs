/*
 * Central list of event name strings for telemetry. Most follow a dotted
 * SyncAgent.Area.Screen.Action path, while some use a view-model or class method path instead. The
 * identifier does not always match its string, so search logs by the value.
 */
namespace RalveVio.Telemetry
{
    public static class TelemetryEventNames
    {
        /// <summary>
        /// Exception and Error here carry the SyncAgent prefix, unlike the bare kind strings in
        /// TelemetryErrorTypes.
        /// </summary>
        public const string Exception = "SyncAgent.Exception";
        public const string Error = "SyncAgent.Error";
        /// <summary>
        /// Because these are const, assemblies that reference them copy the value at compile time.
        /// After editing a string, rebuild those assemblies too, or they keep the old text.
        /// </summary>
        public const string WizardQuickBooksSelectFileNextClicked = "SyncAgent.Wizard.QuickBooks.SelectFile.NextClicked";
        public const string WizardSignInGetRequestToken = "SyncAgent.Wizard.SignIn.GetRequestToken";
        public const string MessageBoxYesNo = "SyncAgent.MessageBox.YesNo";
        /// <summary>
        /// This entry and several wizard setup entries below use a ClassName.Method path rather
        /// than the SyncAgent prefix.
        /// </summary>
        public const string SetupGPLoggedIn = "GPSetupViewModel.OnGPLoggedIn";
        public const string WizardSignIn = "SyncAgent.Wizard.SignIn";
        public const string WizardSetupCompletedFinishClicked = "SyncAgent.Wizard.SetupCompleted.FinishClicked";
        public const string MessageBoxOk = "SyncAgent.MessageBox.Ok";
        public const string WizardWelcome = "SyncAgent.Wizard.Welcome";
        public const string WizardSetupAdminLoggedIn = "GPSysAdminLogOnViewModel.OnNext";
        public const string WizardSetupGPCompanyFinished = "GPSetupViewModel.OnGPSetupFinished";
        public const string WizardSelectGPArchiveFolderClicked = "GPSetupViewModel.OnBrowseFile";
        public const string WizardSignInAuthorize = "SyncAgent.Wizard.SignIn.Authorize";
        public const string WizardSignInError = "SyncAgent.Wizard.SignIn.Error";
        public const string WizardSignInGetAccessToken = "SyncAgent.Wizard.SignIn.GetAccessToken";
        public const string WizardSignInDisplayDpi = "SyncAgent.Wizard.SignIn.DisplayDPI";
        public const string WizardSignInResendEmailVerificationClicked = "SyncAgent.Wizard.SignIn.ResendEmailVerificationClicked";
        public const string WizardSignInTryAgainClicked = "SyncAgent.Wizard.SignIn.TryAgainClicked";
        public const string WizardSignInNextClicked = "SyncAgent.Wizard.SignIn.NextClicked";
        /// <summary>
        /// The QuickBooks entries share the SyncAgent.Wizard.QuickBooks prefix, with the screen
        /// name next and the button or change last, so a screen and its actions group together when
        /// sorted.
        /// </summary>
        public const string WizardQuickBooksSelectFile = "SyncAgent.Wizard.QuickBooks.SelectFile";
        public const string WizardQuickBooksSelectFileRecentFilesChanged = "SyncAgent.Wizard.QuickBooks.SelectFile.RecentFilesChanged";
        public const string WizardQuickBooksSelectFileBrowseClicked = "SyncAgent.Wizard.QuickBooks.SelectFile.BrowseClicked";
        public const string WizardQuickBooksOpenFileNextClicked = "SyncAgent.Wizard.QuickBooks.OpenFile.NextClicked";
        public const string WizardQuickBooksAuthorizeFileStartAuthorizationClicked = "SyncAgent.Wizard.QuickBooks.AuthorizeFile.StartAuthorizationClicked";
        public const string WizardQuickBooksAuthorizationFailedContactSupportClicked = "SyncAgent.Wizard.QuickBooks.AuthorizationFailed.ContactSupportClicked";
        public const string WizardMoveNextClicked = "SyncAgent.Wizard.MoveNextClicked";
        public const string WizardQuickBooksOpenFile = "SyncAgent.Wizard.QuickBooks.OpenFile";
        public const string WizardQuickBooksAuthorizationFileDifferentThanLastInitialized = "SyncAgent.Wizard.QuickBooks.AuthorizationFileDifferentThanLastInitialized";
        /// <summary>
        /// The identifier says Dsn while the value says SelectOdbcDsn, so search logs by the value.
        /// </summary>
        public const string WizardEdgeSelectDsn = "SyncAgent.Wizard.Edge.SelectOdbcDsn";
        public const string WizardEdgeSelectOrganization = "SyncAgent.Wizard.Edge.SelectOrganization";
        public const string WizardQuickBooksAuthorizationFailed = "SyncAgent.Wizard.QuickBooks.AuthorizationFailed";
        public const string WizardQuickBooksAuthorizationFailedChangeMode = "SyncAgent.Wizard.QuickBooks.AuthorizationFailed.ChangeMode";
        public const string WizardQuickBooksAuthorizeFile = "SyncAgent.Wizard.QuickBooks.AuthorizeFile";
        /// <summary>
        /// Main window actions use the SyncAgent.MainWindow prefix, including the update
        /// context-menu entry further down.
        /// </summary>
        public const string MainWindowReinitialize = "SyncAgent.MainWindow.Reinitialize";
        public const string MainWindowSignOut = "SyncAgent.MainWindow.SignOut";
        /// <summary>
        /// A plain prefix match on this string also catches SyncPaymentCommand and the
        /// SyncAgent.Sync.* names below.
        /// </summary>
        public const string Sync = "SyncAgent.Sync";
        /// <summary>
        /// This value is a fully qualified view-model method path, so it does not start with
        /// SyncAgent.
        /// </summary>
        public const string SyncReset = "Melvivex.Shadow.Adapter.GP.ViewModels.GPResetSyncViewModel.OnOk";
        public const string SyncPaymentCommand = "SyncAgent.SyncPaymentCommand";
        public const string WizardSetupCompleted = "SyncAgent.Wizard.SetupCompleted";
        public const string WizardMovePreviousClicked = "SyncAgent.Wizard.MovePreviousClicked";
        public const string WizardSelectAccountingPackage = "SyncAgent.Wizard.SelectAccountingPackage";
        public const string WizardQuickBooksOpenFileOpenClicked = "SyncAgent.Wizard.QuickBooks.OpenFile.OpenClicked";
        public const string MainWindowExit = "SyncAgent.MainWindow.Exit";
        public const string WizardSelectAccountingPackagePackageSelected = "SyncAgent.Wizard.SelectAccountingPackage.PackageSelected";
        public const string SyncUserDoesNotHavePermission = "SyncAgent.Sync.UserDoesNotHavePermission";
        public const string SetupSyncFilter = "SyncAgent.Sync.SetupSyncFilter";
        public const string SyncUserTermsAndConditionsChanged = "SyncAgent.Sync.TermsAndConditionsChanged";
        public const string SyncImportToMelvivexValidationError = "SyncAgent.Sync.SyncImportToMelvivexValidationError";
        public const string SyncExportFromMelvivexValidationError = "SyncAgent.Sync.SyncExportFromMelvivexValidationError";
        /// <summary>
        /// The identifier says Sync, but the value is a GP view-model method path.
        /// </summary>
        public const string SyncFinishedCloseButtonClicked = "GPSyncFinishedViewModel.OnCloseClicked";
        /// <summary>
        /// The value is used exactly as written, so changing its spelling would split events before
        /// and after the change into two names.
        /// </summary>
        public const string UpdateSyncAgentContextMenuClicked = "SyncAgent.MainWindow.UpdatSyncAgent";
        /// <summary>
        /// The last entry is a fully qualified class and method path for the database update step.
        /// </summary>
        public const string UpdateSyncDatabaseStarted = "Melvivex.Shadow.Dynamics.Utilities.DatabaseUpdater.UpdateDatabase";
    }
}
