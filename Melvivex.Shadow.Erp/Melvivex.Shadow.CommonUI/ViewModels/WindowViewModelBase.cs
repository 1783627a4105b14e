namespace Melvivex.Shadow.CommonUI.ViewModels
{
    using System.ComponentModel;
    using GalaSoft.MvvmLight.Messaging;

    /// <summary>
    /// The view model of a window; the window hands its closing to <see cref="OnClosing"/>.
    /// </summary>
    public abstract class WindowViewModelBase : ShadowViewModelBase
    {
        protected WindowViewModelBase()
        {
        }

        protected WindowViewModelBase(IMessenger messenger)
            : base(messenger)
        {
        }

        private bool? _dialogResult;

        /// <summary>
        /// The window's dialog result; setting it closes a window shown as a dialog.
        /// </summary>
        public bool? DialogResult
        {
            get { return _dialogResult; }
            set { Set(() => DialogResult, ref _dialogResult, value); }
        }

        /// <summary>
        /// Called when the window is closing; set Cancel to keep it open.
        /// </summary>
        protected virtual void OnClosing(CancelEventArgs e)
        {
        }

        /// <summary>
        /// Called once the window has loaded.
        /// </summary>
        protected virtual void OnLoaded()
        {
        }

        internal void RaiseClosing(CancelEventArgs e)
        {
            OnClosing(e);
        }

        internal void RaiseLoaded()
        {
            OnLoaded();
        }
    }
}
