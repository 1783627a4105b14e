/*
 * Holds the page the shell window shows and switches it. Publish sets a given view model directly,
 * and Navigate resolves one by name through PageFactory.
 */
using Microsoft.Practices.Prism.ViewModel;
using Melvivex.ShadowCastQb.UI;

namespace Melvivex.ShadowCastQb.ViewModels {
    public class ShellViewModel : NotificationObject {
        readonly Bundle _bundle;
        readonly PageFactory _pageFactory;

        object _page;

        public ShellViewModel(PageFactory viewFactory) {
            _pageFactory = viewFactory;
            // The title comes from BundleFactory's current Instance, not from the bundle
            // registered in the container.
            _bundle = BundleFactory.Resolve();
        }

        public string Title {
            get { return _bundle.DisplayName; }
        }

        public object Page {
            get { return _page; }
            private set {
                // Publishing the current page again raises no change.
                if (_page != value) {
                    _page = value;
                    RaisePropertyChanged(() => Page);
                }
            }
        }

        public void Publish(NotificationObject viewModel) {
            Page = viewModel;
        }

        public void Navigate(string target) {
            Page = _pageFactory.Resolve(target);
        }
    }
}
