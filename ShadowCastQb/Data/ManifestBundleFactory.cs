namespace Melvivex.ShadowCastQb.Data
{
    /// <summary>
    /// Factory class that loads bundle manifest data and constructs a Bundle representation
    /// </summary>
    public class ManifestBundleFactory
    {
        /// <summary>
        /// parses the bundle manifest data, and builds the bundle representation
        /// </summary>
        /// <returns></returns>
        public Bundle ResolveBundle()
        {            
            // Reads the manifest file from disk on every call, so each call builds a fresh Bundle.
            var bundleManifest = new BundleManifest();
            var bundle = new Bundle( bundleManifest.BundleId, bundleManifest.BundleName );
            bundle.LoadManifestPackages( bundleManifest.Packages );
            return bundle;
        }
    }
}
