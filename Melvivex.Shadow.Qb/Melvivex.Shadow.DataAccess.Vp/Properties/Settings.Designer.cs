namespace Melvivex.Shadow.DataAccess.Vp.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:5080/")]
        public global::System.Uri BulkServer {
            get {
                return ((global::System.Uri)(this["BulkServer"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:5080/")]
        public global::System.Uri SyncServer {
            get {
                return ((global::System.Uri)(this["SyncServer"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/companies")]
        public string CompaniesUri {
            get {
                return ((string)(this["CompaniesUri"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/companies/{0}")]
        public string UpdateCompanyTemplate {
            get {
                return ((string)(this["UpdateCompanyTemplate"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/vendors/{0}/link/{1}")]
        public string LinkVendorsUri {
            get {
                return ((string)(this["LinkVendorsUri"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/vendors/{0}/link")]
        public string UnlinkVendorsUri {
            get {
                return ((string)(this["UnlinkVendorsUri"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/customers/{0}/link/{1}")]
        public string LinkCustomersUri {
            get {
                return ((string)(this["LinkCustomersUri"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/customers/{0}/link")]
        public string UnlinkCustomersUri {
            get {
                return ((string)(this["UnlinkCustomersUri"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/bank-accounts/{0}/link/{1}")]
        public string BankAccountLinksUri {
            get {
                return ((string)(this["BankAccountLinksUri"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/storage/{0}")]
        public string StorageUriTemplate {
            get {
                return ((string)(this["StorageUriTemplate"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/payables/sync")]
        public string SyncBillsUri {
            get {
                return ((string)(this["SyncBillsUri"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/payables/void")]
        public string VoidBillsUri {
            get {
                return ((string)(this["VoidBillsUri"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/receivables/sync")]
        public string SendInvoicesUri {
            get {
                return ((string)(this["SendInvoicesUri"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/receivables/void")]
        public string VoidInvoicesUri {
            get {
                return ((string)(this["VoidInvoicesUri"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/payments/send")]
        public string SendPaymentsUri {
            get {
                return ((string)(this["SendPaymentsUri"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/payments/void")]
        public string VoidPaymentUri {
            get {
                return ((string)(this["VoidPaymentUri"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/payments?startDate={0}&endDate={1}&status={2}&maxAge={3}&page={4}&pageSize={5}")]
        public string ListPaymentsUri {
            get {
                return ((string)(this["ListPaymentsUri"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/payments/{0}")]
        public string GetPaymentDetails {
            get {
                return ((string)(this["GetPaymentDetails"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/payments/{0}/remittance")]
        public string GetPaymentRemittance {
            get {
                return ((string)(this["GetPaymentRemittance"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/payment-history")]
        public string SyncPaymentHistoryUri {
            get {
                return ((string)(this["SyncPaymentHistoryUri"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/receipts?startDate={0}&endDate={1}&page={2}&pageSize={3}")]
        public string ListPaymentReceiptsUri {
            get {
                return ((string)(this["ListPaymentReceiptsUri"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/receipts/{0}")]
        public string GetPaymentReceiptDetailsUri {
            get {
                return ((string)(this["GetPaymentReceiptDetailsUri"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/receipts/{0}/remittance?page={1}&pageSize={2}")]
        public string GetPaymentReceiptRemittanceUri {
            get {
                return ((string)(this["GetPaymentReceiptRemittanceUri"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/receipts/sync")]
        public string SyncReceiptsUri {
            get {
                return ((string)(this["SyncReceiptsUri"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/telemetry")]
        public string TelemetryUri {
            get {
                return ((string)(this["TelemetryUri"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/telemetry/errors")]
        public string RizzoTelemetryUri {
            get {
                return ((string)(this["RizzoTelemetryUri"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/permissions")]
        public string PermissionsUri {
            get {
                return ((string)(this["PermissionsUri"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/context")]
        public string ContextUri {
            get {
                return ((string)(this["ContextUri"]));
            }
        }
    }
}
