/*
 * Backs the credentials prompt. The constructor fills in the message, the welcome text, the recent
 * user names and a starting user name, and the two commands complete the step with true or false.
 * SignInCommand is enabled only while both fields hold text, and the setters refresh that state.
 */
using System.Linq;
using GalaSoft.MvvmLight.CommandWpf;

namespace RalveVio.Core.ViewModel.SignIn
{
    /// <summary>
    /// Asks for the user name and password, or only the password when the user name is given;
    /// true when the user signs in, false when cancelled.
    /// </summary>
    public class ChallengeCredentialsViewModel : SignInViewModelBase<bool>
    {
        private string _userName;
        private string _password;

        public ChallengeCredentialsViewModel(string logOnMessage, string userName, string welcomeContent, IRecentUserNamesStore recentUserNamesStore)
        {
            LogOnMessage = logOnMessage;
            WelcomeContent = welcomeContent;
            // Records whether the caller supplied a user name, before the fallback below can fill
            // one in.
            IsUserNameKnown = userName != null;
            RecentUserNames = recentUserNamesStore == null ? new string[0] : recentUserNamesStore.GetRecentUserNames();
            // Written to the field, not the property, because the setter calls SignInCommand,
            // which is still null at this point. With no name given and no recent names, the user
            // name starts null.
            _userName = userName ?? RecentUserNames.FirstOrDefault();
            SignInCommand = new RelayCommand(() => Complete(true), () => !string.IsNullOrEmpty(UserName) && !string.IsNullOrEmpty(Password));
            CancelCommand = new RelayCommand(() => Complete(false));
        }

        public string LogOnMessage { get; private set; }

        public string WelcomeContent { get; private set; }

        public bool IsUserNameKnown { get; private set; }

        public string[] RecentUserNames { get; private set; }

        public string UserName
        {
            get { return _userName; }
            set
            {
                // Set returns true only when the value actually changed, so the button state is
                // refreshed only then.
                if (Set(ref _userName, value))
                    SignInCommand.RaiseCanExecuteChanged();
            }
        }

        public string Password
        {
            get { return _password; }
            set
            {
                if (Set(ref _password, value))
                    SignInCommand.RaiseCanExecuteChanged();
            }
        }

        public RelayCommand SignInCommand { get; private set; }

        public RelayCommand CancelCommand { get; private set; }
    }
}
