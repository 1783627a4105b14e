/*
 * Backs the failure page with a header, message and content text, and a command that shuts the WPF
 * application down.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;

namespace Melvivex.ShadowCastQb.ViewModels {
    public class InstallationFailedViewModel : NotificationObject {
        string _contentText;
        string _messageText;
        string _headerText;
        public InstallationFailedViewModel()
            : this("Installation Failed") {
        }
        public InstallationFailedViewModel(string header) {
            _headerText = header;
        }

        public string HeaderText {
            get { return _headerText; }
            // Unlike the other two text properties, this setter raises no PropertyChanged, so a
            // bound view only shows a header that was set before it read the property.
            set { _headerText = value; }
        }

        public string MessageText {
            get { return _messageText; }
            set {
                // Notifies only when the text actually changes.
                if (_messageText != value) {
                    _messageText = value;
                    RaisePropertyChanged(() => MessageText);
                }
            }
        }

        public string ContentText {
            get { return _contentText; }
            set {
                if (_contentText != value) {
                    _contentText = value;
                    RaisePropertyChanged(() => ContentText);
                }
            }
        }

        public ICommand NextCommand {
            // Each read builds a fresh command, and executing it ends the whole WPF application,
            // not just this page.
            get { return new DelegateCommand(() => System.Windows.Application.Current.Shutdown()); }
        }
    }
}
