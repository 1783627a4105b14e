/*
 * Holds the signed-in user and company, plus the permission lists, and builds service URIs from
 * application settings. Relative paths from Settings.Default are put on SyncServer by default, or
 * on WebApiServer for the bulk, installer, permission and vendor endpoints. Sign-in changes and
 * OAuth tokens go into the shared UserSettings and are saved to disk at once. Token changes are
 * also broadcast as OauthAccessTokenChangedMessage through the injected messenger.
 */
using System;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.BusEvents;

namespace Melvivex.Shadow {
    using RalveVio.Core.CodeContracts;
    using Core;

    public class MelvivexContext : IMelvivexContext {
        private const int DeviceIdLength = 32;
        private readonly IMessenger _messenger;
        /// <summary>
        /// After the first load Initialize returns one cached UserSettings, so writes made here are
        /// seen by SyncSettings and by any other holder.
        /// </summary>
        private readonly UserSettings _userSettings = UserSettings.Initialize();


        public MelvivexContext(IMessenger messenger) {
            messenger.RequireNotNull("messenger");

            _messenger = messenger;
        }


        /// <summary>
        /// Assigned from outside; UserSettings.AccountingPackageConfig reads the current company id
        /// from this static instance, not from the object it is called through.
        /// </summary>
        public static IMelvivexContext Instance { get; set; }


        /// <summary>
        /// Endpoints built with WebApiServer as root use that server; those built with GetUri(path)
        /// use SyncServer.
        /// </summary>
        public Uri BulkApiPost => GetUri(Settings.Default.WebApiServer, Settings.Default.BulkApiPost);


        public Uri ContextUri => GetUri(Settings.Default.ContextUri);


        public Uri DownloadSyncAgentUri => GetUri(Settings.Default.DownloadSyncAgentUri);


        public Uri DownloadSyncAgentInstallerUri => GetUri(Settings.Default.WebApiServer, Settings.Default.DownloadSyncAgentInstallerUri);


        public Uri GetMissingBulkPermissionsUri => GetUri(Settings.Default.WebApiServer, Settings.Default.GetMissingBulkPermissionsUri);


        public Uri GetDefaultPaymentLedgersUri => GetUri(Settings.Default.GetDefaultPaymentLedgersUri);


        public Uri ForgotPasswordUri => GetUri(Settings.Default.ForgotPasswordUri);


        public Uri LogOnResponseCodeUri => GetUri(Settings.Default.LogOnResponseCodeUri);


        public Uri ReceiveUri => GetUri(Settings.Default.ReceiveUri);


        public Uri ResendEmailVerificationUri => GetUri(Settings.Default.ResendEmailVerificationUri);


        public Uri SendSyncConfigurationUri => GetUri(Settings.Default.SendSyncConfigurationUri);


        public Uri SendUri => GetUri(Settings.Default.SendUri);


        public Uri SetDefaultPaymentLedgersUri => GetUri(Settings.Default.SetDefaultPaymentLedgersUri);


        public Uri StatusUri => GetUri(Settings.Default.StatusUri);


        public Uri SupportUri => GetUri(Settings.Default.SupportUri);


        public Uri SyncExceptionsUri => GetUri(Settings.Default.ExceptionsUri);


        public Uri SyncHistoryUri => GetUri(Settings.Default.QueueUri);


        public Uri SyncServer => Settings.Default.SyncServer;


        public Uri WebApiServer => Settings.Default.WebApiServer;


        public Guid? CurrentUserId { get; private set; }
        public string CurrentCompany { get; private set; }

        public Guid? CurrentCompanyId { get; private set; }
        public string SignedInUser { get; private set; }


        public Uri VendorUri => GetUri(WebApiServer, Settings.Default.VendorUri);


        /// <summary>
        /// True only when the missing list is empty; the array has to be assigned before this is
        /// read.
        /// </summary>
        public bool HasSyncPaymentPermissions => MissingSyncPaymentPermissions.Length == 0;

        public string[] MissingSyncPaymentPermissions {
            get;
            set;
        }


        public bool HasSyncPayablesPermissions => MissingSyncPayablesPermissions.Length == 0;

        public string[] MissingSyncPayablesPermissions {
            get;
            set;
        }


        public bool HasSyncReceivablesPermissions => MissingSyncReceivablesPermissions.Length == 0;

        public string[] MissingSyncReceivablesPermissions {
            get;
            set;
        }


        /// <summary>
        /// Template placeholders {0} and {1} take the two ids in order. The formatted text becomes
        /// the whole path under WebApiServer, replacing any path the server URI had.
        /// </summary>
        public Uri BuildVendorLinkUri(string vpVendorId, string erpVendorId) {
            string path = string.Format(Settings.Default.VendorLinkUriTemplate, vpVendorId, erpVendorId);
            return GetUri(WebApiServer, path);
        }


        public Uri BuildVendorPayableUri(string vpVendorId) {
            string path = string.Format(Settings.Default.VendorPayableUriTemplate, vpVendorId);
            return GetUri(WebApiServer, path);
        }

        /// <summary>
        /// Stores empty key and secret, which also saves the file and sends the token-changed
        /// message.
        /// </summary>
        public void ResetSignInState() {
            SetOAuthAccessToken(String.Empty, String.Empty);
        }

        /// <summary>
        /// Saving comes before the message, so a handler that reloads from disk already finds the
        /// new token.
        /// </summary>
        public void SetOAuthAccessToken(string key, string secret) {
            _userSettings.AccessTokenKey = key;
            _userSettings.AccessTokenSecret = secret;
            SaveUserSettings();

            _messenger.Send(new OauthAccessTokenChangedMessage());
        }


        /// <summary>
        /// The company id and name are also written into the per-company entry of
        /// AccountingPackageConfig. That property keys on MelvivexContext.Instance and gives null
        /// when that instance has no company id.
        /// </summary>
        public void SetSignedInContext(Guid? userId, string userName, Guid? companyId, string company) {
            CurrentUserId = userId;
            SignedInUser = userName;
            CurrentCompanyId = companyId;
            CurrentCompany = company;

            _userSettings.AccountingPackageConfig["CurrentCompanyId"] = CurrentCompanyId;
            _userSettings.AccountingPackageConfig["CurrentCompany"] = CurrentCompany;
            SaveUserSettings();
        }


        /// <summary>
        /// Clears all four values through SetSignedInContext, so the same settings write and save
        /// run.
        /// </summary>
        public void ClearSignInContext() {
            SetSignedInContext(null, null, null, null);
        }


        private Uri GetUri(string path) {
            return GetUri(SyncServer, path);
        }


        private Uri GetUri(Uri root, string path) {
            var builder = new UriBuilder(root ?? SyncServer) { Path = path };
            return builder.Uri;
        }


        private void SaveUserSettings() {
            _userSettings.Save();
        }
    }
}
