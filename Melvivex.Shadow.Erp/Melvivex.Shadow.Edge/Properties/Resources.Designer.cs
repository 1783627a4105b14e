namespace Melvivex.Shadow.Edge.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Melvivex.Shadow.Edge.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string Continue {
            get {
                return ResourceManager.GetString("Continue", resourceCulture);
            }
        }

        public static string DefaultSchemaProblemWarning {
            get {
                return ResourceManager.GetString("DefaultSchemaProblemWarning", resourceCulture);
            }
        }

        public static string FoundDocumentsToImport {
            get {
                return ResourceManager.GetString("FoundDocumentsToImport", resourceCulture);
            }
        }

        public static string ImportFailedCompanyNode {
            get {
                return ResourceManager.GetString("ImportFailedCompanyNode", resourceCulture);
            }
        }

        public static string ImportFailedOpenPayable {
            get {
                return ResourceManager.GetString("ImportFailedOpenPayable", resourceCulture);
            }
        }

        public static string ImportFailedPayment {
            get {
                return ResourceManager.GetString("ImportFailedPayment", resourceCulture);
            }
        }

        public static string ImportFailedVendor {
            get {
                return ResourceManager.GetString("ImportFailedVendor", resourceCulture);
            }
        }

        public static string ImportFailedVendorPayment {
            get {
                return ResourceManager.GetString("ImportFailedVendorPayment", resourceCulture);
            }
        }

        public static string ImportFailedVoidPayment {
            get {
                return ResourceManager.GetString("ImportFailedVoidPayment", resourceCulture);
            }
        }
        
        public static string NullExceptionMessage {
            get {
                return ResourceManager.GetString("NullExceptionMessage", resourceCulture);
            }
        }

        public static string OdbcCaption {
            get {
                return ResourceManager.GetString("OdbcCaption", resourceCulture);
            }
        }

        public static string OrganizationCaption {
            get {
                return ResourceManager.GetString("OrganizationCaption", resourceCulture);
            }
        }

        public static string PossibleSchemaProblemWarning {
            get {
                return ResourceManager.GetString("PossibleSchemaProblemWarning", resourceCulture);
            }
        }

        public static string SelectOdbcDsn {
            get {
                return ResourceManager.GetString("SelectOdbcDsn", resourceCulture);
            }
        }

        public static string SetupNextCaption {
            get {
                return ResourceManager.GetString("SetupNextCaption", resourceCulture);
            }
        }

        public static string SetupPreviousCaption {
            get {
                return ResourceManager.GetString("SetupPreviousCaption", resourceCulture);
            }
        }

        public static string SqlDialectCaption {
            get {
                return ResourceManager.GetString("SqlDialectCaption", resourceCulture);
            }
        }

        public static string SyncErrorTableSchemaProblemWarning {
            get {
                return ResourceManager.GetString("SyncErrorTableSchemaProblemWarning", resourceCulture);
            }
        }

        public static string TableRequired {
            get {
                return ResourceManager.GetString("TableRequired", resourceCulture);
            }
        }

        public static string WindowTitleGeneric {
            get {
                return ResourceManager.GetString("WindowTitleGeneric", resourceCulture);
            }
        }
    }
}
