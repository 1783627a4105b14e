/*
 * Holds the e-mail address entered for one trading partner and checks it on demand. The
 * constructor copies the partner's name, sets the status to NotSet and hides the status indicator.
 * Editing Email raises a change notification but does not validate. EmailValidationCommand runs
 * the regex check and raises the status notification itself. Two other commands switch
 * EmailStatusVisibility between Collapsed and Visible without touching the validation result.
 */
namespace Melvivex.Shadow.Client.Integration.ViewModels
{
    using System.Linq.Expressions;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Input;

    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.CommandWpf;

    using Melvivex.Shadow.Domain.Sync;

    using Resource = Melvivex.Shadow.Client.Integration.Properties.Resources;

    /// <summary>
    /// Holds one trading partner's e-mail entry; validation runs only when EmailValidationCommand
    /// fires, not on each edit of Email.
    /// </summary>
    public class EmailEntryViewModel : ObservableObject
    {
        public EmailEntryViewModel(TradingPartner tradingPartner)
        {
            RalveVio.Core.CodeContracts.CodeContractExtensions.RequireNotNull(tradingPartner, nameof(tradingPartner));

            EmailValidationCommand = new RelayCommand(ValidateEmail);
            CollapseVisibilityCommand = new RelayCommand(OnCollapseVisibility);
            MakeVisibleCommand = new RelayCommand(OnMakeVisible);            
            // Starts as NotSet so the view can tell "not yet checked" apart from Invalid.
            EmailValidStatus = EmailValidStatus.NotSet;

            // The backing field is set directly, so no PropertyChanged fires during construction
            // and the indicator stays hidden until MakeVisibleCommand runs.
            _emailStatusVisibility = Visibility.Collapsed;

            // Name is read once here and has no change notification, so later edits to the
            // partner's name are not shown.
            Name = tradingPartner.Name;
            TradingPartner = tradingPartner;
        }

        public string Name { get; set; }

        private string _email;
        public string Email
        {
            get { return _email; }
            set
            {
                // An equal value returns early, so bindings get no redundant PropertyChanged
                // events; string == compares ordinally.
                if (_email == value)
                {
                    return;
                }

                _email = value;
                RaisePropertyChanged(() => Email);
            }
        }

        /// <summary>
        /// Auto-property with no change notification; ValidateEmail raises the event itself after
        /// assigning it.
        /// </summary>
        public EmailValidStatus EmailValidStatus { get; set; }

        private Visibility _emailStatusVisibility;
        public Visibility EmailStatusVisibility
        {
            get { return _emailStatusVisibility; }
            set
            {
                if (_emailStatusVisibility == value)
                {
                    return;
                }

                _emailStatusVisibility = value;
                RaisePropertyChanged(() => EmailStatusVisibility);
            }
        }

        public TradingPartner TradingPartner { get; set; }

        public ICommand EmailValidationCommand { get; private set; }

        public ICommand CollapseVisibilityCommand { get; private set; }

        public ICommand MakeVisibleCommand { get; private set; }

        private void ValidateEmail()
        {
            // A null Email is checked as an empty string, and both branches of the pattern need an
            // '@', so null or empty input ends as Invalid. IgnoreCase lets the [a-z] classes
            // accept capital letters too.
            EmailValidStatus = Regex.IsMatch(Email ?? string.Empty, "^(?(\")(\".+?(?<!\\\\)\"@)|(([0-9a-z]((\\.(?!\\.))|[-!#\\$%&'\\*\\+/=\\?\\^`\\{\\}\\|~\\w])*)(?<=[0-9a-z])@))(?(\\[)(\\[(\\d{1,3}\\.){3}\\d{1,3}\\])|(([0-9a-z][-\\w]*[0-9a-z]*\\.)+[a-z0-9][\\-a-z0-9]{0,22}[a-z0-9]))$", RegexOptions.IgnoreCase) ? EmailValidStatus.Valid : EmailValidStatus.Invalid;
            
            // Needed because the EmailValidStatus setter never notifies bindings.
            RaisePropertyChanged(() => this.EmailValidStatus);
        }        

        /// <summary>
        /// The visibility commands leave EmailValidStatus unchanged, so hiding the indicator does
        /// not reset a result.
        /// </summary>
        private void OnCollapseVisibility()
        {
            EmailStatusVisibility = Visibility.Collapsed;
        }

        private void OnMakeVisible()
        {
            EmailStatusVisibility = Visibility.Visible;
        }
    }
}
