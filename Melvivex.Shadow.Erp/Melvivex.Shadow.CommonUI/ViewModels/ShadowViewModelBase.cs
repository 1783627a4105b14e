namespace Melvivex.Shadow.CommonUI.ViewModels
{
    using System;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Messaging;
    using GalaSoft.MvvmLight.Threading;
    using CommonServiceLocator;
    using Melvivex.Shadow.Core.Services;
    using Melvivex.Shadow.ViewModels;

    /// <summary>
    /// Base of the agent's view models: an MvvmLight view model that the shell can show
    /// (<see cref="IViewModel"/>).
    /// </summary>
    public abstract class ShadowViewModelBase : ViewModelBase, IViewModel
    {
        protected ShadowViewModelBase()
        {
        }

        protected ShadowViewModelBase(IMessenger messenger)
            : base(messenger)
        {
        }

        /// <summary>
        /// The signed-in user and company the view models show.
        /// </summary>
        protected static IMelvivexContext MelvivexContext => Melvivex.Shadow.MelvivexContext.Instance;

        /// <summary>
        /// The agent's shared sync state.
        /// </summary>
        protected static ISyncAgentContext SyncAgentContext => ServiceLocator.Current.GetInstance<ISyncAgentContext>();

        /// <summary>
        /// The agent's settings.
        /// </summary>
        protected static ISyncSettings SyncSettings => ServiceLocator.Current.GetInstance<ISyncSettings>();

        /// <summary>
        /// Closes the program.
        /// </summary>
        protected static IApplicationCloser ApplicationCloser => ServiceLocator.Current.GetInstance<IApplicationCloser>();

        /// <summary>
        /// Called when the shell is asked to show this view model; true means the view model handles its own
        /// showing and the shell does not place it.
        /// </summary>
        public virtual bool OnInvoke()
        {
            return false;
        }

        /// <summary>
        /// Runs an action on the UI thread.
        /// </summary>
        public Action<Action> InvokeOnUI => DispatcherHelper.CheckBeginInvokeOnUI;

        /// <summary>
        /// The question asked before the program exits while this view model is shown; null asks none.
        /// </summary>
        public virtual string ConfirmExitMessage => null;

        /// <summary>
        /// Names this view model to menus and messages that follow which screen is shown.
        /// </summary>
        public virtual string ViewModelIdentifier => GetType().Name;
    }
}
