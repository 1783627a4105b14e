using System;


namespace Melvivex.Shadow.Core
{
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://localhost:44301")]
        public global::System.Uri SyncServer {
            get {
                return ((global::System.Uri)(this["SyncServer"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/telemetry/AddTelemetryMessage")]
        public string LegacyTelemetryUri {
            get {
                return ((string)(this["LegacyTelemetryUri"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Melvivex Sync Agent")]
        public string SyncAgentName {
            get {
                return ((string)(this["SyncAgentName"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://localhost:44303")]
        public global::System.Uri WebApiServer {
            get {
                return ((global::System.Uri)(this["WebApiServer"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("YOUR_CONSUMER_KEY")]
        public string ConsumerKey {
            get {
                return ((string)(this["ConsumerKey"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("YOUR_CONSUMER_SECRET")]
        public string ConsumerSecret {
            get {
                return ((string)(this["ConsumerSecret"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int IconRefreshInterval {
            get {
                return ((int)(this["IconRefreshInterval"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/bulksyncsession")]
        public string BulkApiPost {
            get {
                return ((string)(this["BulkApiPost"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/oauth/Context")]
        public string ContextUri {
            get {
                return ((string)(this["ContextUri"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CurrentCompanyId {
            get {
                return ((string)(this["CurrentCompanyId"]));
            }
            set {
                this["CurrentCompanyId"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CurrentCompanyName {
            get {
                return ((string)(this["CurrentCompanyName"]));
            }
            set {
                this["CurrentCompanyName"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/sync/ViewDownload")]
        public string DownloadSyncAgentUri {
            get {
                return ((string)(this["DownloadSyncAgentUri"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/SyncAgentUpdate/DownloadGpInstaller")]
        public string DownloadSyncAgentInstallerUri {
            get {
                return ((string)(this["DownloadSyncAgentInstallerUri"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/sync/ViewExceptions")]
        public string ExceptionsUri {
            get {
                return ((string)(this["ExceptionsUri"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/sync/ForgotPassword")]
        public string ForgotPasswordUri {
            get {
                return ((string)(this["ForgotPasswordUri"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/sync/GetDefaultPaymentLedgers")]
        public string GetDefaultPaymentLedgersUri {
            get {
                return ((string)(this["GetDefaultPaymentLedgersUri"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/WebAuth/GetMissingBulkPermissions")]
        public string GetMissingBulkPermissionsUri {
            get {
                return ((string)(this["GetMissingBulkPermissionsUri"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/sync/GetLogOnResponseMessage")]
        public string LogOnResponseCodeUri {
            get {
                return ((string)(this["LogOnResponseCodeUri"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/oauth/Token")]
        public string OAuthAccessTokenUri {
            get {
                return ((string)(this["OAuthAccessTokenUri"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/oauth/AuthorizationCode")]
        public string OAuthAuthorizationCodeUri {
            get {
                return ((string)(this["OAuthAuthorizationCodeUri"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/oauth/Authorize")]
        public string OAuthAuthorizeUri {
            get {
                return ((string)(this["OAuthAuthorizeUri"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/oauth/Error")]
        public string OAuthErrorUri {
            get {
                return ((string)(this["OAuthErrorUri"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("HMAC-SHA256")]
        public string OAuthSignatureMethod {
            get {
                return ((string)(this["OAuthSignatureMethod"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/sync/ViewHistory")]
        public string QueueUri {
            get {
                return ((string)(this["QueueUri"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/sync/Export")]
        public string ReceiveUri {
            get {
                return ((string)(this["ReceiveUri"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/sync/ResendEmailVerification")]
        public string ResendEmailVerificationUri {
            get {
                return ((string)(this["ResendEmailVerificationUri"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/oauth/Initiate")]
        public string RequestTokenUri {
            get {
                return ((string)(this["RequestTokenUri"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/sync/SaveDefaultPaymentLedgers")]
        public string SetDefaultPaymentLedgersUri {
            get {
                return ((string)(this["SetDefaultPaymentLedgersUri"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/sync/SaveSyncConfiguration")]
        public string SendSyncConfigurationUri {
            get {
                return ((string)(this["SendSyncConfigurationUri"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/sync/Import")]
        public string SendUri {
            get {
                return ((string)(this["SendUri"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/sync/Status")]
        public string StatusUri {
            get {
                return ((string)(this["StatusUri"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/sync/support")]
        public string SupportUri {
            get {
                return ((string)(this["SupportUri"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool RunWizard {
            get {
                return ((bool)(this["RunWizard"]));
            }
            set {
                this["RunWizard"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AllowLogSharing {
            get {
                return ((bool)(this["AllowLogSharing"]));
            }
            set {
                this["AllowLogSharing"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00000000-0000-0000-0000-000000000000")]
        public System.Guid ApplicationInstanceId {
            get {
                return ((global::System.Guid)(this["ApplicationInstanceId"]));
            }
            set {
                this["ApplicationInstanceId"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UseGui {
            get {
                return ((bool)(this["UseGui"]));
            }
            set {
                this["UseGui"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/sync/CheckSyncAgentVersion")]
        public string CheckSyncAgentVersionUri {
            get {
                return ((string)(this["CheckSyncAgentVersionUri"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/Vendors")]
        public string VendorUri {
            get {
                return ((string)(this["VendorUri"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/Vendors/{0}/ReferenceId/{1}")]
        public string VendorLinkUriTemplate {
            get {
                return ((string)(this["VendorLinkUriTemplate"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/Vendors/{0}/Payables")]
        public string VendorPayableUriTemplate {
            get {
                return ((string)(this["VendorPayableUriTemplate"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/logs")]
        public string TelemetryUri {
            get {
                return ((string)(this["TelemetryUri"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("application/json")]
        public string TelemetryContentType {
            get {
                return ((string)(this["TelemetryContentType"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("application/x-www-form-urlencoded")]
        public string LegacyTelemetryContentType {
            get {
                return ((string)(this["LegacyTelemetryContentType"]));
            }
        }
    }
}
