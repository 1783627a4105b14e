/*
 * Shows a please-wait view and then runs VP database object initialization on the calling thread.
 * The wait view model is built on each call from the shared factory. It receives the localized
 * operation text, a no-op callback, a CompletionMessage<IVPDbObjectsInitializerManager> instance
 * and this manager.
 */
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.BusEvents;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.Managers;
using Melvivex.Shadow.Core.Shadow.Resources;
using Melvivex.Shadow.Core.Shadow.Services;
using Melvivex.Shadow.ViewModels;

namespace Melvivex.Shadow.Adapter.Shared.Managers
{
    public class VPDbObjectsInitializerManager : IVPDbObjectsInitializerManager
    {
        private readonly IMessenger              _messenger;
        private readonly ISharedViewModelFactory _sharedViewModelFactory;
        private readonly IVPDbObjectsInitializer _objectsInitializer;
        private readonly ISharedStringResources  _sharedStringResources;

        public VPDbObjectsInitializerManager(IMessenger messenger, 
                                             ISharedViewModelFactory sharedViewModelFactory,
                                             IVPDbObjectsInitializer objectsInitializer,
                                             ISharedStringResources sharedStringResources)
        {
            messenger.RequireNotNull("messenger");
            sharedViewModelFactory.RequireNotNull("sharedViewModelFactory");
            objectsInitializer.RequireNotNull("objectsInitializer");
            sharedStringResources.RequireNotNull("sharedStringResources");

            _messenger = messenger;
            _sharedViewModelFactory = sharedViewModelFactory;
            _objectsInitializer = objectsInitializer;
            _sharedStringResources = sharedStringResources;
        }

        public void Execute()
        {
            // The empty lambda means no extra work is passed to the view model as its callback.
            // The completion message and this manager are passed along with it.
            var pleaseWaitViewModel = _sharedViewModelFactory.PleaseWaitViewModel(_sharedStringResources.InitializingVPDatabaseObjectsOperation, () => { },
                                                                                  new CompletionMessage<IVPDbObjectsInitializerManager>(), this);
            
            // The view is requested before initialization starts, so the wait screen is already
            // asked for when the blocking call begins.
            _messenger.Send(new InvokeViewModelMessage(pleaseWaitViewModel));

            // Runs synchronously after the message is sent. An exception here propagates to the
            // caller, VPDbCreateSequenceManager, and ends its sequence.
            _objectsInitializer.InitializeDatabaseObjects();
        }
    }
}
