/*
 * Backs the installing page with a header, a navigation command and a Progress value whose change
 * notification is queued on a dispatcher.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;

namespace Melvivex.ShadowCastQb.ViewModels {
    public class InstallProgressViewModel : NotificationObject {
        readonly ICommand _navCommand;
        private string _headerText;
        private int _progress;
        public InstallProgressViewModel(ICommand navCommand) {
            _navCommand = navCommand;
            _headerText = "Installing";
            _progress = 0;
        }

        public string HeaderText {
            get { return _headerText; }
            set {
                // Raises PropertyChanged on every set, even when the text is unchanged.
                _headerText = value;
                RaisePropertyChanged(() => HeaderText);
            }
        }

        public ICommand NextCommand {
            get { return _navCommand; }
        }

        public int Progress {
            get { return _progress; }
            set {
                if (_progress != value) {
                    _progress = value;
                    // The stored value changes at once, but the notification is queued on the
                    // dispatcher of the thread that sets Progress instead of being raised inline.
                    Dispatcher.CurrentDispatcher.BeginInvoke(new System.Action(
                        () => RaisePropertyChanged(() => Progress)));
                }
            }
        }
    }
}
