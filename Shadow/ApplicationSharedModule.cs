/*
 * Holds back the ApplicationLoaded message until the user approves newly available sync
 * extensions. Initialize subscribes to two messages on the default messenger. ApplicationReady
 * starts the sync extension manager. The extension-list event sends ApplicationLoaded at once when
 * the list is empty; otherwise it publishes the sync extension view model, whose continue command
 * later clears the view, completes the event and then sends ApplicationLoaded.
 */
using System;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.BusEvents;
using Melvivex.Shadow.SyncExtension;
using Melvivex.Shadow.ViewModels;

namespace Melvivex.Shadow
{
    public class ApplicationSharedModule : ISharedModule
    {
        private readonly ISyncExtensionManager _syncExtensionManager;
        private readonly Action<IViewModel> _publishView;

        public ApplicationSharedModule(ISyncExtensionManager syncExtensionManager)
        {
            _syncExtensionManager = syncExtensionManager;
            // Every view this module shows or clears goes out as an InvokeViewModelMessage on the
            // default messenger, and the continue command is given this same delegate.
            _publishView = viewModel => Messenger.Default.Send(new InvokeViewModelMessage(viewModel));
        }

        public void Initialize()
        {
            var messenger = Messenger.Default;

            messenger.Register<ApplicationReady>(this, Load);
            messenger.Register<AvailableSyncExtensionsChangedEvent>(this, ApproveExtensions);
        }

        private void Load(ApplicationReady obj)
        {
            _syncExtensionManager.Initialize();
        }

        private void ApproveExtensions(AvailableSyncExtensionsChangedEvent availableExtensionsMessage)
        {
            // For example, an empty list skips the approval view entirely, so startup continues
            // without any input from the user.
            if (!availableExtensionsMessage.AvailableExtensions.Any())
            {
                Messenger.Default.Send(new ApplicationLoaded());
                return;
            }

            var vm = ViewModelFactory.SyncExtension;
            vm.SetItems(availableExtensionsMessage.AvailableExtensions);
            vm.ContinueCommand = new ApproveExtensionsCommand(availableExtensionsMessage, _publishView);
            _publishView.Invoke(vm);
        }

        private class ApproveExtensionsCommand : ICommand
        {
            private readonly AvailableSyncExtensionsChangedEvent _availableExtensionsMessage;
            private readonly Action<IViewModel> _publishView;

            public ApproveExtensionsCommand(AvailableSyncExtensionsChangedEvent availableExtensionsMessage, Action<IViewModel> publishView)
            {
                _availableExtensionsMessage = availableExtensionsMessage;
                _publishView = publishView;
            }

            public event EventHandler CanExecuteChanged
            {
                // The event is tied to WPF's RequerySuggested, but CanExecute always returns true,
                // so a requery never disables the command.
                add { CommandManager.RequerySuggested += value; }
                remove { CommandManager.RequerySuggested -= value; }
            }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                // The view is cleared and the event completed before ApplicationLoaded is sent,
                // and that message is what starts the sync workflow.
                _publishView(null);
                _availableExtensionsMessage.Complete();

                Messenger.Default.Send(new ApplicationLoaded());
            }
        }
    }
}
