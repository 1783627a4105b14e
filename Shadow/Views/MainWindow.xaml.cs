/*
 * Main window that wires its MainViewModel to window state and the taskbar. It sends
 * ApplicationReady on the default messenger only when StartApplication is called, not at
 * construction.
 */
namespace Melvivex.Shadow.Views {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using BusEvents;
    using GalaSoft.MvvmLight.Messaging;
    using Service;
    using ViewModels;

    public partial class MainWindow : IShell, IDisposable {
        private readonly Action _startupAction;

        private bool _disposed;

        public MainWindow() {
            InitializeComponent();

            // ViewModel casts DataContext, so these calls need it to hold a MainViewModel once
            // InitializeComponent has run. The HasSyncItem image resource is passed in along with
            // the taskbar info.
            ViewModel.Initialize(TaskbarItemInfo, (System.Windows.Media.ImageSource) Resources["HasSyncItem"]);
            ViewModel.MinimizeWindowAction = () => WindowState = WindowState.Minimized;
            ViewModel.NormalWindowAction = () => WindowState = WindowState.Normal;
            _startupAction = () => Messenger.Default.Send(new ApplicationReady());
        }

        ~MainWindow() {
            Dispose(false);
        }

        public MainViewModel ViewModel {
            get { return (MainViewModel) DataContext; }
        }

        public void StartApplication() {
            _startupAction();
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void Dispose(bool disposing) {
            if (!_disposed) {}
            _disposed = true;
        }
    }
}
