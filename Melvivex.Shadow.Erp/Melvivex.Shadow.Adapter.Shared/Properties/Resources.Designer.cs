namespace Melvivex.Shadow.Adapter.Shared.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Melvivex.Shadow.Adapter.Shared.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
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
        ///   Looks up a localized string similar to The setup is not finished. Do you want to exit?.
        /// </summary>
        public static string ConfirmExitInitialization {
            get {
                return ResourceManager.GetString("ConfirmExitInitialization", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Creating the Melvivex database objects....
        /// </summary>
        public static string CreatingVPDatabaseObjectsOperation {
            get {
                return ResourceManager.GetString("CreatingVPDatabaseObjectsOperation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Creating the Melvivex database role....
        /// </summary>
        public static string CreatingVPRoleOperation {
            get {
                return ResourceManager.GetString("CreatingVPRoleOperation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Creating the Melvivex database schema....
        /// </summary>
        public static string CreatingVPSchemaOperation {
            get {
                return ResourceManager.GetString("CreatingVPSchemaOperation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Exiting, almost done....
        /// </summary>
        public static string ExitingAlmostDone {
            get {
                return ResourceManager.GetString("ExitingAlmostDone", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0}\EmailImportFailures_{1}_{2}.csv.
        /// </summary>
        public static string ImportEmailsToErpFailureFileNameTemplate {
            get {
                return ResourceManager.GetString("ImportEmailsToErpFailureFileNameTemplate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Initializing the Melvivex database objects....
        /// </summary>
        public static string InitializingVPDatabaseObjectsOperation {
            get {
                return ResourceManager.GetString("InitializingVPDatabaseObjectsOperation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Confirm.
        /// </summary>
        public static string MessageConfirm {
            get {
                return ResourceManager.GetString("MessageConfirm", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Skip.
        /// </summary>
        public static string MessageConfirmSkip {
            get {
                return ResourceManager.GetString("MessageConfirmSkip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        public static string MessageNo {
            get {
                return ResourceManager.GetString("MessageNo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Yes.
        /// </summary>
        public static string MessageYes {
            get {
                return ResourceManager.GetString("MessageYes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This {0} has no e-mail address in {1}..
        /// </summary>
        public static string NoEmailForEntityTooltip {
            get {
                return ResourceManager.GetString("NoEmailForEntityTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to N/A.
        /// </summary>
        public static string PreviewValueNotAvailable {
            get {
                return ResourceManager.GetString("PreviewValueNotAvailable", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save the {0} filter settings?.
        /// </summary>
        public static string SaveFilterMessage {
            get {
                return ResourceManager.GetString("SaveFilterMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save the filter settings? Records without an e-mail address will not be notified..
        /// </summary>
        public static string SaveFilterMessageWithEmailNotification {
            get {
                return ResourceManager.GetString("SaveFilterMessageWithEmailNotification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save the payables filter settings? Vendors without an e-mail address will not be notified..
        /// </summary>
        public static string SavePayablesFilterMessageWithEmailNotification {
            get {
                return ResourceManager.GetString("SavePayablesFilterMessageWithEmailNotification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save the receivables filter settings? Customers without an e-mail address will not be notified..
        /// </summary>
        public static string SaveReceivablesFilterMessageWithEmailNotification {
            get {
                return ResourceManager.GetString("SaveReceivablesFilterMessageWithEmailNotification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select to sync the {0}..
        /// </summary>
        public static string SelectDocumentToolTipCopy {
            get {
                return ResourceManager.GetString("SelectDocumentToolTipCopy", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select to sync this {0}..
        /// </summary>
        public static string SelectEntityToolTipCopy {
            get {
                return ResourceManager.GetString("SelectEntityToolTipCopy", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Previous.
        /// </summary>
        public static string SetupPreviousCaption {
            get {
                return ResourceManager.GetString("SetupPreviousCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Success.
        /// </summary>
        public static string SuccessfulEditEmailResult {
            get {
                return ResourceManager.GetString("SuccessfulEditEmailResult", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} of {1} {2} sync; {4} of them sync {3}..
        /// </summary>
        public static string SyncFilterSummaryMessageWithDocuments {
            get {
                return ResourceManager.GetString("SyncFilterSummaryMessageWithDocuments", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} of {1} {2} sync..
        /// </summary>
        public static string SyncFilterSummaryMessageWithoutDocuments {
            get {
                return ResourceManager.GetString("SyncFilterSummaryMessageWithoutDocuments", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You have unsaved {0} filter changes. Leave without saving?.
        /// </summary>
        public static string SyncFilterTabChangeConfirmation {
            get {
                return ResourceManager.GetString("SyncFilterTabChangeConfirmation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The Melvivex database objects need an update. Update now?.
        /// </summary>
        public static string VPDbUpdateConfirmation {
            get {
                return ResourceManager.GetString("VPDbUpdateConfirmation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Welcome to the Melvivex Sync Agent. Sign in with your Melvivex user name and password..
        /// </summary>
        public static string WelcomeContent {
            get {
                return ResourceManager.GetString("WelcomeContent", resourceCulture);
            }
        }
    }
}
