using GalaSoft.MvvmLight.CommandWpf;

namespace RalveVio.Core.ViewModel.SignIn
{
    /// <summary>
    /// Tells the user why sign-in failed; true when the user tries again, which only a failure
    /// that allows it offers.
    /// </summary>
    public class FailedLogOnViewModel : SignInViewModelBase<bool>
    {
        public FailedLogOnViewModel(string logOnMessage, bool canRetry)
        {
            LogOnMessage = logOnMessage;
            CanRetry = canRetry;
            TryAgainCommand = new RelayCommand(() => Complete(true), () => CanRetry);
            CloseCommand = new RelayCommand(() => Complete(false));
        }

        public string LogOnMessage { get; private set; }

        public bool CanRetry { get; private set; }

        public RelayCommand TryAgainCommand { get; private set; }

        public RelayCommand CloseCommand { get; private set; }
    }
}
