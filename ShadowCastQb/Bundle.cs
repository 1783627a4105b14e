/*
 * Models the installer bundle: its id, display name, packages and versions, plus the state the
 * bootstrapper fills in during detect and plan. Packages are appended through LoadManifestPackages
 * and read back as a sequence. IsUninstall and IsUpgrade derive their answers from IsInstalled,
 * BundleVersion and ExistingVersion.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Melvivex.ShadowCastQb {
    public abstract class BundleElement {
        readonly string _id;
        readonly string _displayName;

        protected BundleElement(string id, string displayName) {
            _id = id;
            _displayName = displayName;
        }
        public string Id {
            get { return _id; }
        }

        public string DisplayName {
            get { return _displayName; }
        }
    }

    public class RelatedBundle {

        public string ProductCode { get; set; }
        public System.Version Version { get; set; }

        public RelatedOperation Operation { get; set; }

    }

    public class Bundle : BundleElement {
        private readonly List<BundlePackage> _packages;
        private System.Version _version;

        public Bundle(string id, string displayName)
            : this(id, displayName, null) {
            _packages = new List<BundlePackage>();
        }

        public Bundle(string id, string displayName, System.Version version)
            : base(id, displayName) {
            _packages = new List<BundlePackage>();
            _version = version;
        }

        public IEnumerable<BundlePackage> Packages {
            // AsEnumerable hands the list out typed as IEnumerable, so callers get no List methods
            // such as Add.
            get { return _packages.AsEnumerable(); }
        }

        public void LoadManifestPackages(IEnumerable<BundlePackage> packages) {
            // Appends to what is already there, so calling it twice keeps both sets, duplicates
            // included.
            _packages.AddRange(packages);
        }

        public LaunchAction PlannedAction { get; set; }

        public bool IsInstalled { get; set; }

        public bool IsUninstall {
            get {
                if (IsInstalled) {
                    return true;
                }
                // Version's == compares values, so 1.2.0 against 1.2.0 counts as an uninstall. It
                // is also true when both versions are null.
                if (BundleVersion == ExistingVersion) { return true; }
                return false;
            }
        }

        public bool IsUpgrade {
            get {
                // With no upgrade-related bundle detected this is false. Example: BundleVersion
                // 2.1 over ExistingVersion 2.0 gives true, and equal versions give false.
                if (ExistingVersion == null) { return false; }
                return BundleVersion > ExistingVersion;
            }
        }

        public System.Version BundleVersion {
            get { return _version; }
            set { _version = value; }
        }

        public System.Version ExistingVersion { get; set; }
    }
}
