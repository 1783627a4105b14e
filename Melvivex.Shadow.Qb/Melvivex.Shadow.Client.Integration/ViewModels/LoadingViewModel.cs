/*
 * Holds the status text and the communicating system shown while the workflow waits on a slow
 * operation. Each setter raises PropertyChanged only when the value really changes, so bound views
 * redraw just on real updates.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;

namespace Melvivex.Shadow.Client.Integration.ViewModels
{
    public class LoadingViewModel : ObservableObject
    {
        /// <summary>
        /// Starts as an empty string rather than null, so a bound view gets empty text before any
        /// status is set.
        /// </summary>
        private string _communicationStatus = string.Empty;
        public string CommunicationStatus
        {
            get
            {
                return this._communicationStatus;
            }
            set
            {
                // Setting the same text again returns early without raising a notification.
                if (this._communicationStatus == value)
                {
                    return;
                }

                this._communicationStatus = value;
                // The lambda overload takes the property name from the expression, so the event
                // name follows a rename.
                RaisePropertyChanged(() => this.CommunicationStatus);
            }
        }

        private CommunicatingSystem _communicatingSystem;
        public CommunicatingSystem CommunicatingSystem
        {
            get
            {
                return this._communicatingSystem;
            }
            set
            {
                // Same guard as the status text: an unchanged system raises no notification.
                if (this._communicatingSystem == value)
                {
                    return;
                }

                this._communicatingSystem = value;
                RaisePropertyChanged(() => this.CommunicatingSystem);
            }
        }
    }
}
