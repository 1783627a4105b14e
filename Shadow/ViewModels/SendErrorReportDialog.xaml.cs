/*
 * Drives a two-step crash dialog shown after an unhandled error. The first page offers Report or
 * No Thanks. Report turns on SendReport, fills EmailAddress from the signed-in user when there is
 * one, and moves to SendReportAndCloseOrRestart. No Thanks turns SendReport off and moves to
 * CloseOrRestart. Close and Restart both end in CloseWindow, which sends a CrashReport only when
 * SendReport is set and then sets DialogResult to true. Restart first starts a new process from
 * the application assembly's location.
 */
namespace Melvivex.Shadow.ViewModels {
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Input;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.CommandWpf;
    using Core;
    using Logging.TelemetrySending;
    using Properties;
    using Services;

    public class SendErrorReportViewModel : ViewModelBase {
        private SendErrorReportPage _currentPage;
        private bool? _dialogResult;
        private string _emailAddress;
        private string _errorText;
        private bool _followUp;
        private bool _isSignedIn;
        private bool _sendReport;

        public SendErrorReportViewModel() {
            // Only the designer starts on the report page. At run time _currentPage keeps the
            // enum's default value, and that is the page the dialog opens on.
            if (IsInDesignModeStatic) {
                _currentPage = SendErrorReportPage.SendReportAndCloseOrRestart;
            }

            _emailAddress = string.Empty;
            // ErrorText starts as the generic apology text from resources, not the exception's
            // message; the exception itself is held in Error.
            _errorText = Resources.WellThisIsEmbarrassing;

            NoThanksCommand = new RelayCommand(OnNoThanks);
            ReportCommand = new RelayCommand(OnReport);
            RestartCommand = new RelayCommand(OnRestart);
            CloseCommand = new RelayCommand(OnClose);
        }

        public ICommand CloseCommand { get; private set; }

        public SendErrorReportPage CurrentPage {
            get { return _currentPage; }
            private set {
                if (_currentPage != value) {
                    _currentPage = value;
                    RaisePropertyChanged(() => CurrentPage);
                }
            }
        }

        public bool? DialogResult {
            get { return _dialogResult; }
            set {
                // Unlike the other setters, this one has no equality check, so assigning true
                // again still raises the change notification.
                _dialogResult = value;
                RaisePropertyChanged(() => DialogResult);
            }
        }

        public string EmailAddress {
            get { return _emailAddress; }
            set {
                if (_emailAddress != value) {
                    _emailAddress = value;
                    RaisePropertyChanged(() => EmailAddress);
                }
            }
        }

        public string ErrorText {
            get { return _errorText; }
            set {
                if (_errorText != value) {
                    _errorText = value;
                    RaisePropertyChanged(() => ErrorText);
                }
            }
        }

        public bool FollowUp {
            get { return _followUp; }
            set {
                if (_followUp != value) {
                    _followUp = value;
                    RaisePropertyChanged(() => FollowUp);
                }
            }
        }

        public bool IsSignedIn {
            get { return _isSignedIn; }
            set {
                if (_isSignedIn != value) {
                    _isSignedIn = value;
                    RaisePropertyChanged(() => IsSignedIn);
                }
            }
        }

        /// <summary>
        /// The unhandled error the dialog reports.
        /// </summary>
        public Exception Error { get; set; }

        public ICommand NoThanksCommand { get; private set; }
        public ICommand ReportCommand { get; private set; }
        public ICommand RestartCommand { get; private set; }

        public bool SendReport {
            get { return _sendReport; }
            set {
                if (_sendReport != value) {
                    _sendReport = value;
                    RaisePropertyChanged(() => SendReport);
                }
            }
        }

        /// <summary>
        /// The report goes when the user chose Report: the error, the e-mail address when a follow-up
        /// is wanted, and who was signed in.
        /// </summary>
        private void CloseWindow() {
            // FollowUp decides whether the address goes out: an address typed while FollowUp is
            // off is sent as null. Convert.ToString turns a null Error into an empty string and
            // otherwise uses Exception.ToString, which includes the stack trace.
            if (SendReport) {
                var context = MelvivexContext.Instance;
                new CrashReporter(new TelemetryService()).Send(new CrashReport(Convert.ToString(Error), FollowUp ? EmailAddress : null,
                    Convert.ToString(context.CurrentUserId), context.SignedInUser, Convert.ToString(context.CurrentCompanyId),
                    Convert.ToString(Settings.Default.ApplicationInstanceId)));
            }

            DialogResult = true;
        }

        private void OnClose() {
            CloseWindow();
        }

        private void OnNoThanks() {
            SendReport = false;
            CurrentPage = SendErrorReportPage.CloseOrRestart;
        }

        private void OnReport() {
            SendReport = true;
            string id = MelvivexContext.Instance.SignedInUser;
            // A blank or whitespace signed-in user leaves EmailAddress as it was and IsSignedIn
            // false.
            if (!string.IsNullOrWhiteSpace(id)) {
                EmailAddress = id;
                IsSignedIn = true;
            }

            CurrentPage = SendErrorReportPage.SendReportAndCloseOrRestart;
        }

        private void OnRestart() {
            // The new instance is launched before this dialog sets DialogResult, so for a moment
            // both processes run.
            Process.Start(Application.ResourceAssembly.Location);
            CloseWindow();
        }
    }
}
