/*
 * Backs the first page of an install with three fixed strings set in the constructor and the
 * navigation command passed in, exposed as NextCommand. Nothing changes after construction, so no
 * property raises change notification.
 */
using System.Windows.Input;
using Microsoft.Practices.Prism.ViewModel;

namespace Melvivex.ShadowCastQb.ViewModels {
    public class WelcomeViewModel : NotificationObject {
        readonly string _headerText;
        readonly string _subheaderText;
        readonly string _noticeText;
        readonly ICommand _navCommand;

        public WelcomeViewModel(ICommand navCommand) {
            _navCommand = navCommand;
            _headerText = "Let's get started";
            _subheaderText = "To begin installing the Melvivex Sync Application on your computer, click Next.";
            _noticeText = "Warning: we got protection and stuff.";
        }

        public string HeaderText {
            get { return _headerText; }
        }

        public string SubheaderText {
            get { return _subheaderText; }
        }

        public string NoticeText {
            get { return _noticeText; }
        }

        public ICommand NextCommand {
            get { return _navCommand; }
        }
    }
}
