/*
 * Bindable state for a configuration workflow: a header, a user session and an action state, all
 * typed as object. Each setter raises PropertyChanged only when the new value differs.
 */
using GalaSoft.MvvmLight;

namespace Melvivex.Shadow.Client.Integration.ViewModels
{
    public class ConfigurationWorkflowViewModel : ObservableObject, Common.ViewModels.IHeaderInfo
    {
        private object _header;
        private object _userSession;
        private object _actionState;

        public object UserSession
        {
            get { return _userSession; }
            set
            {
                // The comparison is on object, so it checks references. A distinct but equal
                // instance still counts as a change, and two boxed values always differ even when
                // they hold the same number.
                if (_userSession != value)
                {
                    _userSession = value;
                    RaisePropertyChanged(() => UserSession);
                }
            }
        }

        public object Header
        {
            get { return _header; }
            set
            {
                if (_header != value)
                {
                    _header = value;
                    RaisePropertyChanged(() => Header);
                }
            }
        }

        public object ActionState
        {
            get { return _actionState; }
            set
            {
                if (_actionState != value)
                {
                    _actionState = value;
                    RaisePropertyChanged(() => ActionState);
                }
            }
        }
    }
}
