/*
 * Bindable details of the current user session: user name, company name, friendly name and company
 * file. Each setter raises PropertyChanged only when the string value changes. Clear resets all
 * four on the UI thread through MvvmLight's DispatcherHelper.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Threading;

namespace Melvivex.Shadow.Client.Integration.ViewModels
{
    public class UserSessionViewModel : ObservableObject
    {
        private string _companyFile;
        private string _friendlyName;
        private string _companyName;
        private string _userName;

        public string UserName
        {
            get { return _userName; }
            set
            {
                // String inequality is by value, so setting the same text twice raises no event.
                if (_userName != value)
                {
                    _userName = value;
                    RaisePropertyChanged(() => UserName);
                }
            }
        }

        public string CompanyName
        {
            get { return _companyName; }
            set
            {
                if (_companyName != value)
                {
                    _companyName = value;
                    RaisePropertyChanged(() => CompanyName);
                }
            }
        }

        public string FriendlyName
        {
            get { return _friendlyName; }
            set
            {
                if (_friendlyName != value)
                {
                    _friendlyName = value;
                    RaisePropertyChanged(() => FriendlyName);
                }
            }
        }

        public string CompanyFile
        {
            get { return _companyFile; }
            set
            {
                if (_companyFile != value)
                {
                    _companyFile = value;
                    RaisePropertyChanged(() => CompanyFile);
                }
            }
        }

        public void Clear()
        {
            // CheckBeginInvokeOnUI runs the reset at once when already on the UI thread. Otherwise
            // it queues the reset asynchronously, so the old values may still be readable just
            // after Clear returns. Each setter notifies only for fields that were not already
            // null, so one call raises between zero and four PropertyChanged events.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    UserName = null;
                    CompanyName = null;
                    FriendlyName = null;
                    CompanyFile = null;
                });
        }
    }
}
