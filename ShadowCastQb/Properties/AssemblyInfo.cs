using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Melvivex.ShadowCastQb;

// Names the class the Burn engine's BootstrapperApplicationFactory creates from this assembly.
[assembly: BootstrapperApplication(typeof(ShadowBootstrapper))]
