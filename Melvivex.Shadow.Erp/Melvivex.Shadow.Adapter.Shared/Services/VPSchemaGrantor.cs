/*
 * Grants ownership of the VP schema behind a please-wait view. The view is built from the
 * GrantingVPRoleOperation text, a no-op action, a CompletionMessage typed by IVPSchemaGrantor and
 * this instance. It is sent over the messenger before the database service performs the grant.
 * Each call does both steps, with no check of the current ownership. All four dependencies go
 * through RequireNotNull in the constructor.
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
    public class VPSchemaGrantor : IVPSchemaGrantor
    {
        private readonly GalaSoft.MvvmLight.Messaging.IMessenger _messenger;
        private readonly ISharedViewModelFactory _sharedViewModelFactory;
        private readonly IVPDatabaseService _vpDatabaseService;
        private readonly ISharedStringResources _sharedStringResources;

        public VPSchemaGrantor(IMessenger messenger, ISharedViewModelFactory sharedViewModelFactory,
            IVPDatabaseService vpDatabaseService, ISharedStringResources sharedStringResources)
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

        public void GrantVPSchemaOwnership()
        {
            IViewModel pleaseWaitViewModel = _sharedViewModelFactory.PleaseWaitViewModel(
                _sharedStringResources.GrantingVPRoleOperation, () => { },
                new CompletionMessage<IVPSchemaGrantor>(), this);
            _messenger.Send(new InvokeViewModelMessage(pleaseWaitViewModel));
            _vpDatabaseService.GrantVPSchemaOwnership();
        }
    }
}
