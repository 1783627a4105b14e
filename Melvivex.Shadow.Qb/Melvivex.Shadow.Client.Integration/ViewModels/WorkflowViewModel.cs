/*
 * Holds the objects a workflow screen shows, typed as object so any view model fits;
 * WorkflowRenderer sets Header once when it is constructed and swaps ActionState between its
 * shared loading view and each published view model.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Melvivex.Shadow.Client.Common.ViewModels;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Client.Integration.ViewModels
{
    /// <summary>
    /// Container the main region binds to: a fixed header plus a swappable ActionState; each setter
    /// raises change notices only when the reference differs.
    /// </summary>
    public class WorkflowViewModel : ObservableObject, IHeaderInfo
    {
        private object _header;
        public object Header
        {
            get
            {
                return this._header;
            }
            set
            {
                // The != here works on object, so it compares references: a distinct but equal
                // object still raises a notice.
                if (this._header != value)
                {
                    this._header = value;
                    RaisePropertyChanged(() => this.Header);
                }
            }
        }

        private object _userSession;
        public object UserSession
        {
            get { return this._userSession; }
            set 
            { 
                if (this._userSession != value)
                {
                    this._userSession = value;
                    RaisePropertyChanged(() => this.UserSession);
                }
            }
        }

        private object _actionState;
        public object ActionState
        {
            get
            {
                return this._actionState;
            }
            set
            {
                // Setting the shared loading view again raises no notice here; the loading view's
                // own properties notify when its text or system changes.
                if (this._actionState != value)
                {
                    this._actionState = value;
                    RaisePropertyChanged(() => this.ActionState);
                }
            }
        }
    }
}
