/*
 * Holds one WiX bootstrapper bundle package's current state, requested state, planned action,
 * versions and size alongside the id and display name kept by BundleElement.
 */
namespace Melvivex.ShadowCastQb
{
    using System;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    public class BundlePackage : BundleElement
    {
        /// <summary>
        /// Only id and display name are set; versions stay null, flags false and size zero until
        /// assigned.
        /// </summary>
        public BundlePackage(string id, string displayName) : base(id, displayName){ }

        public PackageState CurrentState { get; set; }

        public RequestState RequestedState { get; set; }

        public ActionState ExecuteAction { get; set; }

        public Version CurrentVersion { get; set; }

        public Version ExistingVersion { get; set; }

        public string Description { get; set; }

        public bool IsVital { get; set; }

        public bool IsPermanent { get; set; }

        public int InstallSize { get; set; }
    }
}
