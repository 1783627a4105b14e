namespace Melvivex.Shadow.Adapter.Shared.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("/settlement/listSync?searchType=refNum&dateRangeStart={0}&dateRangeEnd={1}&status" +
            "={2}&totalDaysInThePast={3}&take={4}&skip={5}")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string ListPaymentsUri {
            get {
                return ((string)(this["ListPaymentsUri"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("/payables/ap-all?StatusFilter={0}&BeginDate={1}&EndDate={2}")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string ListPayablesUri {
            get {
                return ((string)(this["ListPayablesUri"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("/payment-receipts?Type=RefNum&BeginDate={0}&EndDate={1}&status=All&Page={2}&PageSize=" +
            "{3}")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string ListPaymentReceiptsUri {
            get {
                return ((string)(this["ListPaymentReceiptsUri"]));
            }
            set {
                this["ListPaymentReceiptsUri"] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("/application-document-store/gp/company/{0}")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string StorageUriTemplate {
            get {
                return ((string)(this["StorageUriTemplate"]));
            }
        }
    }
}
