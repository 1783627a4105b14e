/*
 * A plain row for the plan pages, holding one package's name, formatted size, description and two
 * flags.
 */
namespace Melvivex.ShadowCastQb.ViewModels {
    public class InstallItem {
        public bool IsInstalled { get; set; }
        public bool SelectForInstall { get; set; }

        public string Name { get; set; }

        public string Size { get; set; }
        public string Description { get; set; }
    }
}
