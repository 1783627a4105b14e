/*
 * Backs the maintenance welcome page with a fixed header, an uninstall prompt and the
 * NavigateCommand it is given, exposed as NextCommand. All values are set once in the constructor
 * and never change, so nothing raises change notification.
 */
using System.Windows.Input;
using Microsoft.Practices.Prism.ViewModel;
using Melvivex.ShadowCastQb.UI;

namespace Melvivex.ShadowCastQb {
    public class MaintenanceWelcomeViewModel : NotificationObject {
        readonly string _headerText;
        readonly string _subheaderText;
        readonly NavigateCommand _navCommand;

        public MaintenanceWelcomeViewModel(NavigateCommand navCommand) {
            _navCommand = navCommand;
            _headerText = "Maintenance";
            _subheaderText = "To Uninstall the Melvivex Sync Application, click next";
        }

        public string HeaderText {
            get { return _headerText; }
        }

        public string SubheaderText {
            get { return _subheaderText; }
        }

        public ICommand NextCommand {
            get { return _navCommand; }
        }
    }
}
