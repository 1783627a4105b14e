/*
 * Backs the install plan page. At construction it lists the packages whose planned action is
 * Install, reads the shortcut choice from the engine, and sets fixed header and button texts.
 * CreateShortcuts writes its value back to the same engine variable, so the choice made on this
 * page reaches the install. The EULA and what's-new commands open addresses kept in application
 * settings.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Melvivex.ShadowCastQb.Controllers;
using Melvivex.ShadowCastQb.Properties;

namespace Melvivex.ShadowCastQb.ViewModels {
    public class InstallPlanViewModel : NotificationObject {
        readonly ICommand _navCommand;
        readonly List<InstallItem> _items;
        readonly Bundle _bundle;
        readonly ApplicationContext _context;
        readonly string _eulaLink;
        readonly ICommand _openMelvivexCommand;
        private string _headerText;
        private string _installCommandText;
        private bool _createShortcuts;

        public InstallPlanViewModel(ICommand navCommand, ApplicationContext context) {
            _context = context;
            _bundle = _context.Bundle;
            _navCommand = navCommand;
            _headerText = "Items to install";
            // ExecuteAction is set by the bootstrapper's plan handler, so this list is a snapshot
            // of the plan at construction time, and packages planned for any other action are left
            // out. IsInstalled is true when the package has an ExistingVersion, and each item
            // starts selected.
            _items = new List<InstallItem>(_bundle.Packages
                .Where(pkg => pkg.ExecuteAction == ActionState.Install)
                .Select(pkg => new InstallItem {
                    Name = pkg.DisplayName,
                    IsInstalled = (pkg.ExistingVersion != null),
                    SelectForInstall = true,
                    Size = pkg.InstallSize.ToPrettySize(2),
                    Description = pkg.Description
                }));

            // The engine variable is treated as a flag: only 1 turns shortcuts on, and 0 or any
            // other number leaves them off.
            _createShortcuts = _context.Bootstrapper.Engine.NumericVariables["ShadowQbCreateShortcuts"] == 1;

            _eulaLink = "Melvivex End User License Agreement";
            _installCommandText = "Agree & Install";
            _openMelvivexCommand = new DelegateCommand(OpenMelvivex);
        }

        public string HeaderText {
            get { return _headerText; }
            set {
                // The setters raise PropertyChanged only on a real change, so assigning the same
                // text is silent.
                if (_headerText != value) {
                    _headerText = value;
                    RaisePropertyChanged(() => HeaderText);
                }
            }
        }

        public string InstallCommandText {
            get { return _installCommandText; }
            set {
                if (_installCommandText != value) {
                    _installCommandText = value;
                    RaisePropertyChanged(() => InstallCommandText);
                }
            }
        }

        public IEnumerable<InstallItem> Items {
            get { return _items; }
        }

        public ICommand NextCommand {
            get { return _navCommand; }
        }

        public string EULALink {
            get {
                return _eulaLink;
            }
        }

        public ICommand OpenMelvivexCommand {
            get { return _openMelvivexCommand;  }
        }

        private static void OpenMelvivex() {
            Process.Start(Settings.Default.EulaUrl);
        }

        public ICommand ViewUpdateLogsCommand {
            // Builds a new DelegateCommand on each read.
            get { return new DelegateCommand(OnViewUpdateLogs); }
        }

        private void OnViewUpdateLogs() {
            Process.Start(Settings.Default.WhatsNewHelpDeskUrl);
        }

        public bool CreateShortcuts {
            get { return _createShortcuts; }
            set {
                if (_createShortcuts != value) {
                    _createShortcuts = value;
                    // The engine stores numbers, so the bool is written as 1 or 0. Unchecking the
                    // box writes 0.
                    var flag = _createShortcuts ? 1 : 0;
                    _context.Bootstrapper.Engine.NumericVariables["ShadowQbCreateShortcuts"] = flag;

                    RaisePropertyChanged(() => CreateShortcuts);
                }
            }
        }
    }
}
