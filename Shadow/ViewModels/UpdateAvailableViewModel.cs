/*
 * Lets the user pick how to handle an available update and then carries out that choice. The
 * injected constructor fills four radio options and preselects the one stored in
 * SyncSettings.UpdateOption. Continue parses the selected option's value back into UpdateOption
 * and dispatches on it. The two download choices get a request from the factory, run it with this
 * object as its progress and completion handler, release it, and then show a please-wait view; on
 * success any stored callback runs and the application closes. The other two choices send an empty
 * InvokeViewModelMessage, and VisitWebsite first opens the download page.
 */
namespace Melvivex.Shadow.ViewModels {
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Input;
    using RalveVio.Core.CodeContracts;
    using CommonUI.ViewModels;
    using CommonUI.Wpf;
    using Castle.Core;
    using GalaSoft.MvvmLight.CommandWpf;
    using GalaSoft.MvvmLight.Messaging;
    using log4net;
    using OAuth;
    using Shadow.BusEvents;
    using Properties;

    public class UpdateAvailableViewModel : ExtendedViewModelBase, IDownloadAgentHandler {
        private const string InstallerDefaultExtension = "exe";
        private readonly ISharedViewModelFactory _sharedViewModelFactory;
        private readonly IAgentDownloaderFactory _downloader;
        private readonly ITemporaryStorage _temporaryStorage;
        private readonly ILog _log;
        private Action _completionCallback;
        private string _continueText;
        private bool _isContinueEnabled;

        /// <summary>
        /// Castle's DoNotSelect keeps the container off this constructor and the messenger-only
        /// one, so it builds the view model with the four-argument one. This designer constructor
        /// leaves _log unset.
        /// </summary>
        [DoNotSelect]
        public UpdateAvailableViewModel() {
            InitializeForDesigner();
        }

        [DoNotSelect]
        public UpdateAvailableViewModel(IMessenger messenger)
            : base(messenger) {
            _log = LogManager.GetLogger(GetType());
        }

        public UpdateAvailableViewModel(
            IAgentDownloaderFactory downloader, 
            ITemporaryStorage temporaryStorage, 
            IMessenger messenger,
            ISharedViewModelFactory sharedViewModelFactory
            )
            : this(messenger) {
            downloader.RequireNotNull(() => downloader);
            temporaryStorage.RequireNotNull(() => temporaryStorage);
            sharedViewModelFactory.RequireNotNull("sharedViewModelFactory");

            _sharedViewModelFactory = sharedViewModelFactory;
            _downloader = downloader;
            _temporaryStorage = temporaryStorage;
            ContinueCommand = new RelayCommand(OnContinue);
            UpdateOptions = new RadioOptionViewModelCollection();
            // Options must exist before SetDefaultValue, which selects one of them by value.
            AddUpdateOptions();
            SetDefaultValue();
        }

        public string TargetFileName { get; private set; }

        public ICommand ContinueCommand { get; private set; }

        public string ContinueText {
            get { return _continueText; }
            private set {
                if (_continueText != value) {
                    _continueText = value;
                    RaisePropertyChanged(() => ContinueText);
                }
            }
        }

        public bool IsContinueEnabled {
            get { return _isContinueEnabled; }
            private set {
                if (_isContinueEnabled != value) {
                    _isContinueEnabled = value;
                    RaisePropertyChanged(() => IsContinueEnabled);
                }
            }
        }

        public RadioOptionViewModelCollection UpdateOptions { get; private set; }

        public void HandleDownloadProgress(int percentage) {
            const int Threshold = 10;
            // Logs at whole multiples of ten, including 0. For example, 30 logs and 35 does not,
            // and a jump from 29 to 31 logs nothing for that step.
            bool shouldLog = percentage%Threshold == 0;

            if (shouldLog) {
                _log.InfoFormat("Downloading... {0}%", percentage);
            }
        }

        /// <summary>
        /// The stored callback runs first, which for Download and Install starts the installer at
        /// TargetFileName. The application is closed after that.
        /// </summary>
        public void HandleDownloadSuccess() {
            if (_completionCallback != null) {
                _completionCallback();
            }

            // Close down this application so there is no race condition between this agent and the
            // new one being installed.
            ApplicationCloser.Execute();
        }

        public void InitializeForDesigner() {
            // Sets the backing fields directly, so no change notifications are raised, and selects
            // no option.
            UpdateOptions = new RadioOptionViewModelCollection();
            _continueText = Resources.Continue;
            _isContinueEnabled = true;
            AddUpdateOptions();
        }

        private enum UpdateOption {
            DownloadAndInstall, 
            DownloadDoNotInstall, 
            VisitWebsite, 
            DoNothing
        }

        private string SelectedOption {
            // Single throws unless exactly one option is selected; the injected constructor
            // selects one through SetDefaultValue.
            get { return UpdateOptions.Single(x => x.IsSelected).Value; }
        }

        private void AddUpdateOptions() {
            // Each option's value is the enum member's name, so OnContinue and SetDefaultValue can
            // map values back to UpdateOption. DownloadAndInstall is added first, and
            // SetDefaultValue falls back to it.
            UpdateOptions.Add(Resources.UpdateOptionDownloadAndInstall,
                string.Empty,
                () => UpdateOption.DownloadAndInstall.ToString());

            UpdateOptions.Add(Resources.UpdateOptionDownloadDoNotInstall,
                string.Empty,
                () => UpdateOption.DownloadDoNotInstall.ToString());

            UpdateOptions.Add(Resources.UpdateOptionVisitWebsite,
                string.Empty,
                () => UpdateOption.VisitWebsite.ToString());

            UpdateOptions.Add(Resources.UpdateOptionDoNothing,
                string.Empty,
                () => UpdateOption.DoNothing.ToString());
        }

        private void ExecuteDownload() {
            // The wait cursor covers creating, executing and releasing the request.
            using (WithCursor.Wait()) {
                IDownloadAgentRequest downloaderRequest = _downloader.Create();

                downloaderRequest.Execute(this);
                _downloader.Release(downloaderRequest);
            }

            // The work handed to the please-wait view model sleeps with an infinite timeout, so it
            // never completes by itself. The message goes on the default messenger, not on the
            // injected MessengerInstance that OnContinue uses.
            var pleaseWaitViewModel = _sharedViewModelFactory.PleaseWaitViewModel<Type>("Downloading", () => {
                Thread.Sleep(Timeout.Infinite);
            }, typeof(object), null);

            Messenger.Default.Send(new InvokeViewModelMessage(pleaseWaitViewModel));
        }

        private void OnContinue() {
            var option = EnumUtility.Parse<UpdateOption>(SelectedOption);

            // Continue is disabled before dispatch, which blocks a second press while the choice
            // runs. Only a cancelled save dialog turns it back on.
            IsContinueEnabled = false;

            switch (option) {
                case UpdateOption.DownloadAndInstall:
                    HandleDownloadAndInstall();
                    break;

                case UpdateOption.DownloadDoNotInstall:
                    HandleDownloadAndDoNotInstall();
                    break;

                case UpdateOption.VisitWebsite:
                    Process.Start(MelvivexContext.DownloadSyncAgentUri.ToString());
                    MessengerInstance.Send(new InvokeViewModelMessage());
                    break;

                case UpdateOption.DoNothing:
                    MessengerInstance.Send(new InvokeViewModelMessage());
                    break;
            }
        }

        private void HandleDownloadAndInstall() {
            TargetFileName = _temporaryStorage.GenerateTemporaryInstallerFileName(InstallerDefaultExtension);
            // The callback starts whatever TargetFileName holds when the download succeeds, which
            // is the temporary .exe name set just above.
            _completionCallback = () => Process.Start(TargetFileName);
            ExecuteDownload();
        }

        private void HandleDownloadAndDoNotInstall() {
            // Cleared first so that a cancelled dialog, or an earlier temporary name, can't be
            // taken as the target. This path sets no completion callback.
            TargetFileName = null;

            using (var saveFileDialog = new SaveFileDialog()) {
                saveFileDialog.AddExtension = true;
                saveFileDialog.DefaultExt = InstallerDefaultExtension;
                saveFileDialog.FileName = Resources.SaveInstallerDefaultFileName;
                saveFileDialog.Filter = Resources.SaveInstallerFilter;
                saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                saveFileDialog.OverwritePrompt = true;

                if (saveFileDialog.ShowDialog() == DialogResult.OK) {
                    TargetFileName = saveFileDialog.FileName;
                }
            }

            // Closing the save dialog without OK restores the Continue text and button and returns
            // without downloading.
            if (string.IsNullOrWhiteSpace(TargetFileName)) {
                ContinueText = Resources.Continue;
                IsContinueEnabled = true;
                return;
            }

            ExecuteDownload();
        }

        private void SetDefaultValue() {
            UpdateOption defaultOption;
            string updateOption = SyncSettings.UpdateOption;

            // An empty, whitespace or unparsable setting falls back to the first option, Download
            // and Install. A stored name such as VisitWebsite selects that option.
            if (string.IsNullOrWhiteSpace(updateOption) || !Enum.TryParse(updateOption, out defaultOption)) {
                UpdateOptions.First().Select();
                return;
            }

            UpdateOptions.Single(x => x.Value == defaultOption.ToString()).Select();
        }
    }
}
