using GalaSoft.MvvmLight.CommandWpf;

namespace RalveVio.Core.ViewModel.SignIn
{
    /// <summary>
    /// Tells the user the e-mail address must be verified; true asks for the e-mail again.
    /// </summary>
    public class VerificationRequiredViewModel : SignInViewModelBase<bool>
    {
        public VerificationRequiredViewModel()
        {
            ResendCommand = new RelayCommand(() => Complete(true));
            CancelCommand = new RelayCommand(() => Complete(false));
        }

        public RelayCommand ResendCommand { get; private set; }

        public RelayCommand CancelCommand { get; private set; }
    }
}
