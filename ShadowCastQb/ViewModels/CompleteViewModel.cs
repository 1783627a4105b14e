/*
 * Backs the completion page, which offers to close the installer or to start the installed
 * application and then close. The application path sits under the current user's roaming AppData
 * folder, and the run button is shown only while that file exists.
 */
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;

namespace Melvivex.ShadowCastQb.ViewModels {
    public class CompleteViewModel : NotificationObject {
        string _headerText;
        string _appPath;
        public CompleteViewModel()
            : this("Installation Successful") {
        }

        public CompleteViewModel(string header)
        {
            _headerText = header;
            var appdata = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            // Combined once at construction. RunCommandVisibility and StartApplication each check
            // this path at the time they are called.
            _appPath = Path.Combine(appdata, @"Melvivex\Sync Desktop\RalveVio.exe");
        }

        public string HeaderText {
            get { return _headerText; }
            set { _headerText = value; }
        }

        public ICommand NextCommand {
            get { return new DelegateCommand(() => System.Windows.Application.Current.Shutdown()); }
        }

        public ICommand RunApplicationCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    StartApplication();
                    System.Windows.Application.Current.Shutdown();
                });
            }
        }

        public Visibility RunCommandVisibility
        {
            get
            {
                // Hidden rather than Collapsed keeps the button's layout space when the file is
                // missing.
                return File.Exists(_appPath) ? Visibility.Visible : Visibility.Hidden;
            }
        }

        private void StartApplication()
        {
            // Checked again at click time. If the file is gone nothing starts, but the command
            // still shuts the application down.
            if (File.Exists(_appPath))
            {
                var process = new Process();
                process.StartInfo = new ProcessStartInfo { FileName = _appPath };
                process.Start();
            }
        }
    }
}
