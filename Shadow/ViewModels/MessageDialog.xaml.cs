/*
 * Holds the texts, commands, cancel flag and width of a caller-configured dialog and passes each
 * change to the view through property change notifications. The parameterless constructor fills
 * only a sample header for design surfaces. OnClosing, an override of the base window class,
 * refuses to close the window until DialogResult from that base class has a value. Whatever closes
 * the dialog must therefore set DialogResult first.
 */
namespace Melvivex.Shadow.ViewModels {
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Input;
    using RalveVio.Core.CodeContracts;
    using CommonUI.ViewModels;
    using Castle.Core;
    using GalaSoft.MvvmLight.Messaging;

    /// <summary>
    /// A generic message dialog. The caller supplies the texts and the commands, and every setter
    /// raises a change even when the value is unchanged.
    /// </summary>
    public class MessageViewModel : WindowViewModelBase {
        private string _header;
        private string _message;
        private string _acceptText;
        private string _cancelText;
        private bool _canCancel;
        private int _windowWidth;
        private ICommand _acceptCommand;
        private ICommand _cancelCommand;

        #region Construction

        [DoNotSelect]
        public MessageViewModel() {
            // Only the header is filled. The base is not given a messenger on this path.
            InitializeForDesigner();
        }

        /// <summary>
        /// After this constructor, every text and command is null, CanCancel is false and
        /// WindowWidth is 0 until the caller assigns them.
        /// </summary>
        public MessageViewModel(IMessenger messenger)
            : base(messenger) {}
        #endregion

        public string Header {
            get { return _header; }
            set {
                _header = value;
                RaisePropertyChanged(() => Header);
            }
        }

        public string Message {
            get { return _message; }
            set {
                _message = value;
                RaisePropertyChanged(() => Message);
            }
        }

        public string AcceptText {
            get { return _acceptText; }
            set {
                _acceptText = value;
                RaisePropertyChanged(() => AcceptText);
            }
        }

        public string CancelText {
            get { return _cancelText; }
            set {
                _cancelText = value;
                RaisePropertyChanged(() => CancelText);
            }
        }

        /// <summary>
        /// The value is only stored and announced. OnClosing does not consult it, so a false value
        /// does not by itself stop a cancel.
        /// </summary>
        public bool CanCancel {
            get { return _canCancel; }
            set {
                _canCancel = value;
                RaisePropertyChanged(() => CanCancel);
            }
        }

        public ICommand AcceptCommand {
            get { return _acceptCommand; }
            set {
                _acceptCommand = value;
                RaisePropertyChanged(() => AcceptCommand);
            }
        }

        public ICommand CancelCommand {
            get { return _cancelCommand; }
            set {
                _cancelCommand = value;
                RaisePropertyChanged(() => CancelCommand);
            }
        }

        /// <summary>
        /// Stays 0 unless the caller sets it.
        /// </summary>
        public int WindowWidth {
            get { return _windowWidth; }
            set {
                _windowWidth = value;
                RaisePropertyChanged(() => WindowWidth);
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "Melvivex.Shadow.ViewModels.MessageViewModel.set_Message(System.String)")]
        public void InitializeForDesigner() {
            // This writes the field rather than Header, so no change notification fires. If the
            // method is called after the view has bound, the view keeps showing the old header.
            _header = Designer.HeaderMessage;
        }

        #region Overrides of WindowViewModelBase

        protected override void OnClosing(CancelEventArgs e) {
            // Base handling runs before the cancel decision below.
            base.OnClosing(e);

            // This check runs after the base call, so the base override receives e before it is
            // checked.
            e.RequireNotNull("e");

            // Any close without a DialogResult is refused, including the window's own close
            // button. The window closes only after something has set DialogResult.
            if (!DialogResult.HasValue) {
                e.Cancel = true;
            }
        }
        #endregion

        /// <summary>
        /// These constants are read only by InitializeForDesigner.
        /// </summary>
        private static class Designer {
            public const string HeaderMessage = "Are you sure you want to do something?";
        }
    }
}
