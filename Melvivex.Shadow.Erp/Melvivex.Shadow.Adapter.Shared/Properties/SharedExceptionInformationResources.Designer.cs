namespace Melvivex.Shadow.Adapter.Shared.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class SharedExceptionInformationResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal SharedExceptionInformationResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Melvivex.Shadow.Adapter.Shared.Properties.SharedExceptionInformationResources", typeof(SharedExceptionInformationResources).Assembly);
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
        ///   Looks up a localized string similar to The sync agent could not determine the permissions of the signed-in user..
        /// </summary>
        public static string DetermineMissingPermissionsExceptionMessage {
            get {
                return ResourceManager.GetString("DetermineMissingPermissionsExceptionMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The e-mail file could not be read..
        /// </summary>
        public static string ParseCsvEmailsArgumentExceptionMessage {
            get {
                return ResourceManager.GetString("ParseCsvEmailsArgumentExceptionMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A row of the e-mail file has too few columns..
        /// </summary>
        public static string ParseCsvEmailsIndexOutOfRangeExceptionMessage {
            get {
                return ResourceManager.GetString("ParseCsvEmailsIndexOutOfRangeExceptionMessage", resourceCulture);
            }
        }
    }
}
