/*
 * Creates the VP database role when it is not already installed. Before calling the database
 * service, it asks the UI to show a please-wait view with the role-creation text. That view is
 * built with a no-op action, a CompletionMessage typed by IVPDbRoleCreator and this instance. This
 * class never sends that completion message itself. All four dependencies go through
 * RequireNotNull in the constructor.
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
    public class VPDbRoleCreator : IVPDbRoleCreator
    {
        private readonly GalaSoft.MvvmLight.Messaging.IMessenger _messenger;
        private readonly ISharedViewModelFactory _sharedViewModelFactory;
        private readonly IVPDatabaseService _vpDatabaseService;
        private readonly ISharedStringResources _sharedStringResources;

        public VPDbRoleCreator(IMessenger messenger, ISharedViewModelFactory sharedViewModelFactory, IVPDatabaseService vpDatabaseService, ISharedStringResources sharedStringResources)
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

        public void CreateRole()
        {
            // An installed role ends the call here, so no wait view is shown and the database
            // service is not asked again.
            if (_vpDatabaseService.IsVpRoleInstalled()) return;
            IViewModel pleaseWaitViewModel = _sharedViewModelFactory.PleaseWaitViewModel(_sharedStringResources.CreatingVPRoleOperation, () => { }, new CompletionMessage<IVPDbRoleCreator>(), this);
            // The wait view is requested before CreateRole, so it is sent even if role creation
            // then throws.
            _messenger.Send(new InvokeViewModelMessage(pleaseWaitViewModel));
            _vpDatabaseService.CreateRole();
        }
    }
}
