/*
 * Backs the uninstall plan page. It lists the packages whose planned execute action is Uninstall,
 * alongside a fixed header and the navigation command.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Melvivex.ShadowCastQb.ViewModels {
    public class UninstallPlanViewModel : NotificationObject {
        readonly ICommand _navCommand;
        readonly List<InstallItem> _items;
        readonly string _headerText;
        readonly Bundle _bundle;
        public UninstallPlanViewModel(ICommand navCommand, Bundle bundle) {
            _bundle = bundle;
            _navCommand = navCommand;
            _headerText = "Remove items";
            // Built once in the constructor, so planning must have finished first. Each item is
            // marked selected, and IsInstalled reflects whether the package reported an existing
            // version.
            _items = new List<InstallItem>(_bundle.Packages
                .Where(pkg => pkg.ExecuteAction == ActionState.Uninstall)
                .Select(pkg => new InstallItem {
                    Name = pkg.DisplayName,
                    IsInstalled = (pkg.ExistingVersion != null),
                    SelectForInstall = true,
                    Size = pkg.InstallSize.ToPrettySize(2),
                    Description = pkg.Description
                }));
        }

        public string HeaderText {
            get { return _headerText; }
        }

        public IEnumerable<InstallItem> Items {
            get { return _items; }
        }

        public ICommand NextCommand {
            get { return _navCommand; }
        }
    }
}
