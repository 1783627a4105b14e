/*
 * Groups the bootstrapper application, its engine and the bundle being run into one object.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
namespace Melvivex.ShadowCastQb {
    public class BundleContext {
        public BootstrapperApplication Bootstrapper { get; set; }
        public Engine Engine { get; set; }
        public Bundle ExecutingBundle { get; set; }
    }

}
