/*
 * Backs a dialog that asks the user how to take a required update. The constructor fills
 * UpdateOptions with two keyed choices, and ContinueCommand is enabled once Selection is set. On
 * continue, the "DownloadDoNotInstall" choice first asks for a save path and stores it in
 * FilePath, and cancelling that dialog aborts. Otherwise, or once a path is chosen, SelectionMade
 * is raised so the owner can read Selection and FilePath. ViewUpdateLogsCommand records a
 * telemetry event and opens the configured help desk page.
 */
using System;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Microsoft.Win32;
using System.Windows.Input;
using Melvivex.Shadow.Client.Common.Wpf;
using Melvivex.Shadow.Core.Diagnostics;

namespace Melvivex.ShadowClient.Client.AppUpdate
{
    public class UpdateAvailableViewModel : ObservableObject
    {
        // ***
        // *** Strings for Telemetry, for... telemetry... horray!
        // ***

        public const string ViewUpdateLogs = "SyncAgent.QB.Update.ViewUpdateLog";

        // ***
        // *** Privates
        // ***

        private UpdateOption _selection;
        private string _message;
        private string _title;
        private string _continueText;

        /// <summary>
        /// Carries empty EventArgs. A handler gets the choice from Selection and the save path from
        /// FilePath, which ProcessSelection sets only for the download-only option.
        /// </summary>
        public event EventHandler SelectionMade;

        public UpdateAvailableViewModel()
        {
            // ProcessSelection dereferences Selection, so this guard keeps the command from
            // running while nothing is chosen.
            ContinueCommand = new RelayCommand(ProcessSelection, () => Selection != null);
            UpdateOptions = new ObservableCollection<UpdateOption>();
            AddUpdateOptions();

            _title = "Update Required";
            _message = "There is a new version of the sync application that is required in order to continue. Choose one of the following options:";
        }

        public string Title
        {
            get { return _title; }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    RaisePropertyChanged(() => Title);
                }
            }
        }

        public string Message
        {
            get { return _message; }
            set
            {
                if (_message != value)
                {
                    _message = value;
                    RaisePropertyChanged(() => Message);
                }
            }
        }

        public UpdateOption Selection
        {
            get { return _selection; }
            set
            {
                if (_selection != value)
                {
                    _selection = value;
                    RaisePropertyChanged(() => Selection);
                }
            }
        }

        public string FilePath { get; set; }

        public ObservableCollection<UpdateOption> UpdateOptions { get; private set; }

        public string TargetFileName { get; private set; }

        public ICommand ContinueCommand { get; private set; }

        public ICommand ViewUpdateLogsCommand
        {
            get { return new RelayCommand(() => OnViewUpdateLogs()); }
        }

        public string ContinueText
        {
            get { return _continueText; }
            private set
            {
                if (_continueText != value)
                {
                    _continueText = value;
                    RaisePropertyChanged(() => ContinueText);
                }
            }
        }

        public UpdateOption SelectedOption { get; set; }

        #region Handlers for our commands

        private void OnViewUpdateLogs()
        {
            Telemetry.Info(ViewUpdateLogs);
            // The telemetry event is recorded before the page is opened, so it is logged even if
            // Process.Start throws.
            System.Diagnostics.Process.Start(Melvivex.Shadow.Client.AppUpdate.Properties.Settings.Default.WhatsNewHelpDeskUrl);
        }

        #endregion

        private void AddUpdateOptions()
        {
            UpdateOptions.Add(new UpdateOption("DownloadAndInstall") { Message = "Install the update" });
            UpdateOptions.Add(new UpdateOption("DownloadDoNotInstall") { Message = "Download the update but do not install" });
        }

        private void ProcessSelection()
        {
            // The key is compared with the exact string added in AddUpdateOptions, so renaming it
            // there changes which branch runs.
            if (Selection.Key == "DownloadDoNotInstall")
            {
                var dlg = new SaveFileDialog
                {
                    AddExtension = true,
                    DefaultExt = ".exe",
                    FileName = "RalveVioInstaller",
                    Filter = "(*.exe)|*.exe|All files (*.*)|*.*",
                    InitialDirectory = KnownFolders.GetPath(KnownFolder.MyDocuments)
                };
                var result = dlg.ShowDialog();
                // ShowDialog returns a nullable bool. False or null, from cancel or closing the
                // dialog, returns without raising SelectionMade and leaves FilePath as it was.
                if (result == true)
                    FilePath = dlg.FileName;
                else
                    return;
            }

            RaiseSelectionMade();
        }

        private void RaiseSelectionMade()
        {
            // With no handler attached the field is null, and the choice goes unreported.
            if (SelectionMade != null)
                SelectionMade(this, new EventArgs());
        }
    }
}
