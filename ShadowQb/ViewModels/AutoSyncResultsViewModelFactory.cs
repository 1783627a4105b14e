/*
 * Creates auto-sync result view models that share the messenger given to the factory; each Make
 * call builds a new instance, which sends a begin-sync message as it is constructed.
 */
using GalaSoft.MvvmLight.Messaging;
using System.Collections.Generic;
using Melvivex.Shadow.Client.Integration.ViewModels;

namespace Melvivex.Shadow.ViewModels
{
    public class AutoSyncResultsViewModelFactory : IAutoSyncResultsViewModelFactory
    {
        private readonly IMessenger _messenger;

        public AutoSyncResultsViewModelFactory(IMessenger messenger)
        {
            _messenger = messenger;
        }

        public IAutoSyncResultsViewModel Make(List<AutoSyncResultViewModel> syncCompletedMessages)
        {
            return new AutoSyncResultsViewModel(syncCompletedMessages, _messenger);
        }
    }
}
