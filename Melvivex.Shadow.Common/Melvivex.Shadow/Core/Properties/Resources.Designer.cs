namespace Melvivex.Shadow.Core.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Melvivex.Shadow.Core.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        public static string AlertMessageOk {
            get {
                return ResourceManager.GetString("AlertMessageOk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string DefaultAccountingPackageName {
            get {
                return ResourceManager.GetString("DefaultAccountingPackageName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string DefaultSyncTypeForTelemetry {
            get {
                return ResourceManager.GetString("DefaultSyncTypeForTelemetry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DynamicsGP.
        /// </summary>
        public static string GpAccountingPackageName {
            get {
                return ResourceManager.GetString("GpAccountingPackageName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Download.
        /// </summary>
        public static string MessageDownload {
            get {
                return ResourceManager.GetString("MessageDownload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remind me later.
        /// </summary>
        public static string MessageRemindMeLater {
            get {
                return ResourceManager.GetString("MessageRemindMeLater", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A new version of the Melvivex Sync Agent is required. Download it now?.
        /// </summary>
        public static string SyncAgentMandatoryUpdateMessage {
            get {
                return ResourceManager.GetString("SyncAgentMandatoryUpdateMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A new version of the Melvivex Sync Agent is available. Download it now?.
        /// </summary>
        public static string SyncAgentOptionalUpdateMessage {
            get {
                return ResourceManager.GetString("SyncAgentOptionalUpdateMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Melvivex Sync Agent.
        /// </summary>
        public static string TelemetryProductName {
            get {
                return ResourceManager.GetString("TelemetryProductName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your Melvivex user does not have permission to sync. The sync agent will close..
        /// </summary>
        public static string UserHasNoSyncPermission {
            get {
                return ResourceManager.GetString("UserHasNoSyncPermission", resourceCulture);
            }
        }
    }
}
