/*
 * A wizard step that lets the user pick a folder for archive files, and fills it in from the GP
 * settings context when the view loads. Browse opens a folder dialog and writes the chosen folder
 * into GpArchivePath. Save runs only while that path names an existing directory. It then checks
 * write access by creating a file that deletes itself, stores the path in settings, adds two help
 * menu entries and sends a Next completion message. Previous stores any non-empty path and sends a
 * Back message.
 */
using System;
using System.Diagnostics;
using System.IO;
using Castle.Core.Internal;
using Melvivex.Extensions;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using System.Windows.Forms;
using System.Windows.Input;
using Melvivex.ContextData;
using Melvivex.Logging;
using Melvivex.Shadow.CommonUI.Wpf;
using Melvivex.Shadow.Core.Services;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.BusEvents.ViewModelEvents;
using Melvivex.Shadow.CommonUI.ViewModels;
using Melvivex.Shadow.Dynamics;
using Melvivex.Shadow.Adapter.DynamicsGP.Properties;
using RalveVio.Core.CodeContracts;
using MenuItem = Melvivex.Shadow.CommonUI.ViewModels.MenuItem;

namespace Melvivex.ViewModels
{
    public class PickArchiveLocationViewModel : Melvivex.Shadow.CommonUI.ViewModels.ShadowViewModelBase
    {
        private readonly GpTelemetryPublisher _telemetryPublisher;
        private readonly IGPSettingsContext _gpSettingsContext;
        private readonly IGPConnectionContextData _connectionContext;
        private string _gpArchivePath;
        private bool _selectArchiveFolderHasFocus;

        public PickArchiveLocationViewModel(IMessenger messenger, GpTelemetryPublisher telemetryPublisher,
            IGPSettingsContext gpSettingsContext, IGPConnectionContextData connectionContext)
            : base(messenger)
        {
            _telemetryPublisher = telemetryPublisher;
            _gpSettingsContext = gpSettingsContext;
            _connectionContext = connectionContext;

            BrowseFileCommand = new RelayCommand(OnBrowseArchiveDirectory);
            PreviousCommand = new RelayCommand(OnMovePrevious);
            LoadedCommand = new RelayCommand(OnLoaded);
            // The canExecute delegate reuses IsMoveNextEnabled, which checks the disk each time it
            // is queried, so Save follows whether the folder exists and not only whether text was
            // entered.
            SaveCommand = new RelayCommand(OnGpSetupFinished, () => IsMoveNextEnabled);
        }

        public ICommand BrowseFileCommand { get; private set; }

        public ICommand NextCommand { get; set; }

        public ICommand PreviousCommand { get; private set; }

        public ICommand LoadedCommand { get; private set; }

        public ICommand SaveCommand { get; private set; }

        public bool IsMoveNextEnabled
        {
            get
            {
                // Directory.Exists returns false for a null, empty or missing path, so Save stays
                // disabled until a real folder is chosen.
                return HasArchivePathChosen();
            }
        }

        public string GpArchivePath
        {
            get { return _gpArchivePath; }
            set
            {
                // This guard keeps PropertyChanged from firing when the dialog returns the folder
                // that is already set.
                if (_gpArchivePath == value)
                {
                    return;
                }

                _gpArchivePath = value;
                RaisePropertyChanged(() => GpArchivePath);
            }
        }

        public bool SelectArchiveFolderHasFocus
        {
            set
            {
                // Unlike GpArchivePath, this raises PropertyChanged on every set, even when the
                // value is already true.
                _selectArchiveFolderHasFocus = value;
                RaisePropertyChanged(() => SelectArchiveFolderHasFocus);
            }

            get { return _selectArchiveFolderHasFocus; }
        }

        public override string ConfirmExitMessage
        {
            get
            {
                // Before the settings context is initialized, the exit prompt uses the
                // initialization-specific wording.
                if (!_gpSettingsContext.IsInitialized)
                {
                    return Resources.ConfirmExitInitialization;
                }
                
                return Resources.ConfirmExit;
            }
        }

        protected void OnLoaded()
        {
            // The wait cursor lasts only while settings are read, and disposing it restores the
            // cursor.
            using (WithCursor.Wait())
            {
                PrefillFieldsFromSettings();
            }
        }

        private void PrefillFieldsFromSettings()
        {
            // A blank stored path never overwrites the field.
            if (!string.IsNullOrWhiteSpace(_gpSettingsContext.ArchivePath))
            {
                GpArchivePath = _gpSettingsContext.ArchivePath;
            }
        }

        private void OnGpSetupFinished()
        {
            // Telemetry goes out before the precondition check, so the attempt is recorded even if
            // that check throws.
            _telemetryPublisher.PublishSingleValueTelemetryMessage("ArchiveLocationChosen", GpArchivePath);

            // This check matters because the folder can disappear between the canExecute query and
            // execution.
            Check.Requires<InvalidOperationException>(IsMoveNextEnabled);

            if (!VerifyArchivePathWriteAccess(GpArchivePath))
            {
                NotificationManager.Alert(
                    string.Format(Resources.ArchivePathNoAccessTemplate, GpArchivePath),
                    "OK");

                // On failure nothing is saved and no navigation happens, and the view is asked to
                // focus the folder selector.
                SelectArchiveFolderHasFocus = true;
                return;
            }

            SaveFieldsToSettings();

            HelpMenuManager.AddMenu(new MenuItem(Resources.GPCompanyMenuItemKey, _connectionContext.CompanyDbName));
            HelpMenuManager.AddMenu(new MenuItem(Resources.GPArchiveFileMenuItemKey, Resources.GPArchiveFileMenuItemHeader)
            {
                IsEnabled = true,
                Command = new RelayCommand(() =>
                {
                    // The path is read from settings when the menu item is clicked, not captured
                    // now, and it is handed to the shell to open.
                    Process.Start(_gpSettingsContext.ArchivePath);
                })
            });

            // Next is sent only after the settings are saved and the menus are added.
            MessengerInstance.Send(new CompletionMessage<PickArchiveLocationViewModel, NavigationDirection>(
                NavigationDirection.Next));
        }

        private void OnBrowseArchiveDirectory()
        {
            _telemetryPublisher.PublishSingleValueTelemetryMessage("OnBrowseFile", null);
            
            using (var folderBrowserDialog = new FolderBrowserDialog())
            {
                folderBrowserDialog.Description = Resources.SelectFolderForSyncHistory;
                folderBrowserDialog.ShowNewFolderButton = true;
                folderBrowserDialog.RootFolder = Environment.SpecialFolder.MyComputer;

                DialogResult dr = folderBrowserDialog.ShowDialog();
                // Cancelling the dialog leaves the current path unchanged.
                if (dr == DialogResult.OK)
                {
                    GpArchivePath = folderBrowserDialog.SelectedPath;
                }
            }
        }

        private void OnMovePrevious()
        {
            // Going back saves the path without the existence or write checks, so an unverified
            // path can reach settings.
            SaveFieldsToSettings();
            MessengerInstance.Send(new CompletionMessage<PickArchiveLocationViewModel, NavigationDirection>(NavigationDirection.Back));
        }

        private void SaveFieldsToSettings()
        {
            // An empty path never clears a previously stored ArchivePath.
            if (!GpArchivePath.IsNullOrEmpty())
            {
                _gpSettingsContext.ArchivePath = GpArchivePath;
            }
        }

        private bool HasArchivePathChosen()
        {
            return Directory.Exists(GpArchivePath);
        }

        private bool VerifyArchivePathWriteAccess(string gpArchivePath)
        {
            try
            {
                // Adding the current UTC tick count to the name makes a clash with an existing
                // file unlikely.
                var tempFileName = string.Format("vpAccess{0}.txt", DateTime.UtcNow.Ticks);
                var tempFilePath = Path.Combine(gpArchivePath, tempFileName);
                // DeleteOnClose removes the test file when the empty using block disposes the
                // stream, so a passing check leaves nothing behind in the folder.
                using (var tempFile = File.Create(tempFilePath, 1, FileOptions.DeleteOnClose))
                { }

                return true;
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException || ex is IOException)
            {
                _telemetryPublisher.PublishErrorTelemetry("ArchiveFileCreationException", ex, string.Empty);
                return false;
            }
        }
    }
}
