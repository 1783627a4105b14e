/*
 * Represents the typed-or-browsed entry that SelectFileViewModel places last in its list; browsing
 * is delegated to the callback given to the constructor.
 */
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;

namespace Melvivex.Shadow.Client.QbSettings.QbConnect
{
    public class ManualSelection : ObservableObject, IFileOption
    {
        private readonly Action browseFile;

        private bool isSelected;

        private string path;

        public ManualSelection(Action browseFileCommand)
        {
            // Path starts empty rather than null, so CanAccept in SelectFileViewModel treats an
            // untouched entry as not ready.
            path = string.Empty;
            browseFile = browseFileCommand;
        }

        public string Path
        {
            get { return path; }
            set
            {
                if (path == value)
                {
                    return;
                }
                path = value;
                RaisePropertyChanged(() => Path);
            }
        }

        public ICommand BrowseFileCommand
        {
            // A new RelayCommand wraps the same callback on every read.
            get { return new RelayCommand(browseFile); }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected == value)
                {
                    return;
                }
                isSelected = value;
                RaisePropertyChanged(() => IsSelected);
            }
        }
    }
}
