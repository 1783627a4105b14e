using GalaSoft.MvvmLight.CommandWpf;

namespace RalveVio.Core.ViewModel.SignIn
{
    /// <summary>
    /// Tells the user another session is signed in; true ends that session and signs in here.
    /// </summary>
    public class KickExistingSessionViewModel : SignInViewModelBase<bool>
    {
        public KickExistingSessionViewModel()
        {
            KickCommand = new RelayCommand(() => Complete(true));
            CancelCommand = new RelayCommand(() => Complete(false));
        }

        public RelayCommand KickCommand { get; private set; }

        public RelayCommand CancelCommand { get; private set; }
    }
}
