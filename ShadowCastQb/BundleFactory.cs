/*
 * Holds a process-wide Bundle provider. Instance starts as a default factory whose ResolveBundle
 * returns the one Bundle made in its constructor. Assigning Instance replaces that factory, and
 * assigning null restores the default. Resolve is a static shortcut to Instance.ResolveBundle,
 * which subclasses can override.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Melvivex.ShadowCastQb
{
    public class BundleFactory
    {
        private static readonly BundleFactory _default = new BundleFactory();
        private static BundleFactory _instance = _default;
        private readonly Bundle _bundle;

        protected BundleFactory() {
            _bundle = new Bundle("0", "Bundle Name");
        }

        public static BundleFactory Instance {
            get { return _instance; }
            set { _instance = value ?? _default; }
        }

        public static Bundle Resolve() {
            return Instance.ResolveBundle();
        }

        public virtual Bundle ResolveBundle() {
            return _bundle;
        }
    }
}
