/*
 * Holds the two-factor code the user types, and completes the sign-in step with it through
 * SubmitCommand or with null through CancelCommand.
 */
using GalaSoft.MvvmLight.CommandWpf;

namespace RalveVio.Core.ViewModel.SignIn
{
    /// <summary>
    /// Asks for the two-factor authentication code; the result is the code, or null when cancelled.
    /// </summary>
    public class ChallengeAuthenticationCodeViewModel : SignInViewModelBase<string>
    {
        private string _authenticationCode;

        public ChallengeAuthenticationCodeViewModel()
        {
            SubmitCommand = new RelayCommand(() =>
            {
                // Submitting an empty code does nothing, so completing with null always means
                // cancel and never an empty entry.
                if (!string.IsNullOrEmpty(AuthenticationCode))
                    Complete(AuthenticationCode);
            });
            CancelCommand = new RelayCommand(() => Complete(null));
        }

        public string AuthenticationCode
        {
            get { return _authenticationCode; }
            set { Set(ref _authenticationCode, value); }
        }

        public RelayCommand SubmitCommand { get; private set; }

        public RelayCommand CancelCommand { get; private set; }
    }
}
