namespace Melvivex.Shadow.CommonUI.ViewModels
{
    using System.Windows.Input;
    using GalaSoft.MvvmLight;

    /// <summary>
    /// An entry of a menu, known by its key: a later item with the same key takes its place.
    /// </summary>
    public class MenuItem : ObservableObject
    {
        private string _header;
        private bool _isEnabled;
        private bool _isHidden;
        private ICommand _command;

        public MenuItem(string key, string header)
        {
            Key = key;
            _header = header;
        }

        public string Key { get; private set; }

        public string Header
        {
            get { return _header; }
            set { Set(() => Header, ref _header, value); }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { Set(() => IsEnabled, ref _isEnabled, value); }
        }

        public bool IsHidden
        {
            get { return _isHidden; }
            set { Set(() => IsHidden, ref _isHidden, value); }
        }

        public ICommand Command
        {
            get { return _command; }
            set { Set(() => Command, ref _command, value); }
        }

        /// <summary>
        /// True for the line that separates groups of items.
        /// </summary>
        public bool IsSeparator { get; protected set; }
    }
}
