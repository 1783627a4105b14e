/*
 * Creates the VP database schema behind a please-wait view. Each call builds the view from the
 * schema-creation text, a no-op action, a CompletionMessage typed by IVPDbSchemaCreator and this
 * instance. It sends the view over the messenger, then asks the database service to create the
 * schema. There is no installed check as in the role creator, so each call does both steps. All
 * four dependencies go through RequireNotNull in the constructor.
 */
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.BusEvents;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.Resources;
using Melvivex.Shadow.Core.Shadow.Services;
using Melvivex.Shadow.ViewModels;

namespace Melvivex.Shadow.Adapter.Shared.Services
{
    public class VPDbSchemaCreator : IVPDbSchemaCreator
    {
        private readonly GalaSoft.MvvmLight.Messaging.IMessenger _messenger;
        private readonly ISharedViewModelFactory _sharedViewModelFactory;
        private readonly IVPDatabaseService _vpDatabaseService;
        private readonly ISharedStringResources _sharedStringResources;

        public VPDbSchemaCreator(IMessenger messenger, ISharedViewModelFactory sharedViewModelFactory, IVPDatabaseService vpDatabaseService, ISharedStringResources sharedStringResources)
        {
            CodeContractExtensions.RequireNotNull(messenger, "messenger");
            CodeContractExtensions.RequireNotNull(sharedViewModelFactory, "sharedViewModelFactory");
            CodeContractExtensions.RequireNotNull(vpDatabaseService, "vpDatabaseService");
            CodeContractExtensions.RequireNotNull(sharedStringResources, "sharedStringResources");
            _messenger = messenger;
            _sharedViewModelFactory = sharedViewModelFactory;
            _vpDatabaseService = vpDatabaseService;
            _sharedStringResources = sharedStringResources;
        }

        public void CreateSchema()
        {
            IViewModel pleaseWaitViewModel = _sharedViewModelFactory.PleaseWaitViewModel(_sharedStringResources.CreatingVPSchemaOperation, () => { }, new CompletionMessage<IVPDbSchemaCreator>(), this);
            _messenger.Send(new InvokeViewModelMessage(pleaseWaitViewModel));
            // Runs after the wait view message, so that message is already sent if this throws.
            _vpDatabaseService.CreateSchema();
        }
    }
}
