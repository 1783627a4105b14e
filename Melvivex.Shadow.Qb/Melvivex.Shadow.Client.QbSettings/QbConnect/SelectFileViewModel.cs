/*
 * Presents up to three recent company files plus a manual entry and turns the user's pick into a
 * call to IConfigurationContext.SelectFile. The list is built once in the constructor from
 * context.RecentFiles. Initialize, called after construction, preselects the manual entry when
 * nothing else is listed. NextCommand and SaveCommand both end in the same checks: a recent-file
 * option uses its FileInfo, the manual entry uses its path, and a missing or invalid file raises
 * an alert instead of advancing. The SelectedItem setter keeps the manual entry's IsSelected flag
 * in step with the selection.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Microsoft.Win32;
using Melvivex.Shadow.Client.QbSettings.Properties;
using Melvivex.Shadow.Core.Diagnostics;
using Melvivex.Shadow.Core.Messaging;

namespace Melvivex.Shadow.Client.QbSettings.QbConnect
{
    public class SelectFileViewModel : ObservableObject
    {
        private readonly ManualSelection manualOption;

        private readonly IConfigurationContext context;

        private object selectedItem;

        private string quickBooksFile;

        private bool quickBooksFileHasFocus;

        public SelectFileViewModel(IConfigurationContext context)
        {
            Telemetry.Info("SyncAgent.QB.Configure.SelectFile");
            this.context = context;
            this.RecentFiles = new ObservableCollection<IFileOption>();
            manualOption = new ManualSelection(OnBrowseFile);
            LoadSelections();
        }

        public ICommand PreviousCommand
        {
            get
            {
                // Start reloads recent files and publishes a brand new selection screen, so the
                // current choices are discarded.
                return new RelayCommand(context.Start);
            }
        }

        public ICommand NextCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Anything that is not a StandardFileOption, including a null selection, falls
                    // through to the manual path.
                    var option = this.SelectedItem as StandardFileOption;

                    FileInfo selectedFile = null;
                    if (option != null)
                    {
                        selectedFile = option.Info;
                    }
                    else
                    {
                        try
                        {
                            // An empty path makes the FileInfo constructor throw
                            // ArgumentException, so an untouched manual entry ends here with an
                            // alert and selectedFile stays null.
                            selectedFile = new FileInfo(manualOption.Path);
                        }
                        catch (ArgumentException)
                        {
                            NotificationManager.AlertAsync(new AlertMessage("Invalid file", "You have specified an invalid file name."));
                        }
                    }

                    if (selectedFile == null)
                    {
                        return;
                    }

                    if (!selectedFile.Exists)
                    {
                        NotificationManager.AlertAsync(
                            new AlertMessage(
                                "Invalid file",
                                "The file at the path provided could not be found."));
                        return;
                    }

                    context.SelectFile(selectedFile);
                });
            }
        }

        public string Caption
        {
            get
            {
                // Counts every entry except the manual one, so the found-files text shows only
                // when at least one recent file was listed.
                return this.RecentFiles.Any(f => !ReferenceEquals(f, this.manualOption)) ? Resources.WeHaveFoundSomeQuickBooksFiles : Resources.PleaseChooseAFile;
            }
        }

        public string QuickBooksFile
        {
            get
            {
                return quickBooksFile;
            }

            set
            {
                quickBooksFile = value;
                RaisePropertyChanged(() => QuickBooksFile);
            }
        }

        public bool QuickBooksFileHasFocus
        {
            get
            {
                return quickBooksFileHasFocus;
            }

            set
            {
                // There is no equality guard here, so assigning true again still notifies the
                // view.
                quickBooksFileHasFocus = value;
                RaisePropertyChanged(() => QuickBooksFileHasFocus);
            }
        }

        public object SelectedItem
        {
            get
            {
                return selectedItem;
            }

            set
            {
                if (selectedItem == value)
                {
                    return;
                }

                selectedItem = value;
                RaisePropertyChanged(() => SelectedItem);

                // Keeps the manual entry's flag in step with the selection, which CanAccept relies
                // on.
                manualOption.IsSelected = this.selectedItem == this.manualOption;
            }
        }

        public ObservableCollection<IFileOption> RecentFiles { get; private set; }

        public ICommand SaveCommand
        {
            get
            {
                return new RelayCommand(OnAccepted, CanAccept);
            }
        }

        public void Initialize()
        {
            if (this.RecentFiles.Any(f => !ReferenceEquals(f, this.manualOption)))
            {
                // There is at least one "real" entry so don't default the manual option
                return;
            }

            this.manualOption.IsSelected = true;
            this.SelectedItem = this.manualOption;
            // Only reached when the list holds nothing but the manual entry; focus is requested
            // through QuickBooksFileHasFocus.
            QuickBooksFileHasFocus = true;
        }

        private void LoadSelections()
        {
            // Take(3) caps the list; for example, five recent files yield three standard options
            // plus the manual entry, four items in all.
            var options = context.RecentFiles.Take(3).Select(fileInfo => new StandardFileOption { Info = fileInfo });
            var selections = new ObservableCollection<IFileOption>(options);
            selections.Add(manualOption);
            this.RecentFiles = selections;
        }

        private bool CanAccept()
        {
            // A selection is required, and when it is the manual entry its path must also be
            // non-empty; a recent file needs nothing more.
            var result = SelectedItem != null;
            if (result && manualOption.IsSelected)
            {
                result = !string.IsNullOrEmpty(manualOption.Path);
            }

            return result;
        }

        private void OnAccepted()
        {
            if (!CanAccept())
            {
                return;
            }

            // Reuses NextCommand's logic, so its existence checks and alerts apply when saving as
            // well.
            NextCommand.Execute(null);
        }

        private void OnBrowseFile()
        {
            Telemetry.Info("SyncAgent.QB.Configure.SelectFile.Browse");

            // The dialog opens in the folder of the last browsed file, or in the shared public
            // documents folder when none has been browsed.
            var dialog = new OpenFileDialog
                             {
                                 AddExtension = true,
                                 DefaultExt = ".qbw",
                                 FileName = this.QuickBooksFile ?? string.Empty,
                                 Filter = "QuickBooks Company Files (*.qbw)|*.qbw|All Files (*.*)|*.*",
                                 InitialDirectory = !string.IsNullOrWhiteSpace(this.QuickBooksFile)
                                                        ? Path.GetDirectoryName(this.QuickBooksFile)
                                                        : Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments),
                                 Title = "Select a QuickBooks company file",
                                 ValidateNames = false
                             };

            // ShowDialog returns a nullable bool; only an explicit OK copies the name into both
            // QuickBooksFile and the manual entry and selects that entry, which also sets its
            // IsSelected through the SelectedItem setter.
            if (dialog.ShowDialog().GetValueOrDefault())
            {
                this.QuickBooksFile = dialog.FileName;
                manualOption.Path = this.QuickBooksFile;
                this.SelectedItem = manualOption;
            }
        }
    }
}
