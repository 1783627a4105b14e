/*
 * Shows the welcome view and then the checklist view, and reports its own completion through the
 * messenger. Execute requests the welcome view. The welcome view's completion message triggers a
 * request for the checklist. The checklist's completion message sends
 * CompletionMessage<IERPStartupManager>, which ERPInitializationManager listens for.
 */
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.BusEvents;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.BusEvents.ViewModelEvents;
using Melvivex.Shadow.Core.Shadow.Managers;
using Melvivex.Shadow.ViewModels;

namespace Melvivex.Shadow.Adapter.Shared.Managers
{
    public class ERPStartupManager : IERPStartupManager
    {
        private readonly IMessenger			_messenger;
		private readonly IViewModel			_welcomeViewModel;
		private readonly IViewModel			    _checklistViewModel;

		public ERPStartupManager(IMessenger messenger, ISharedViewModelFactory sharedViewModelFactory, IERPViewModelFactory erpViewModelFactory)
		{
		    messenger.RequireNotNull("messenger");
		    sharedViewModelFactory.RequireNotNull("sharedViewModelFactory");
		    erpViewModelFactory.RequireNotNull("erpViewModelFactory");

			_messenger = messenger;
			// Both view models are read from the factories once, here in the constructor, and the
			// same instances are reused on every Execute.
			_welcomeViewModel = sharedViewModelFactory.Welcome;
			_checklistViewModel = erpViewModelFactory.Checklist;

			_messenger.Register<WelcomeVMCompletedMessage>(this, _ => _messenger.Send(new InvokeViewModelMessage(_checklistViewModel)));
			_messenger.Register<ChecklistVMCompletedMessage>(this, _ => _messenger.Send(new CompletionMessage<IERPStartupManager>()));
		}

		public void Execute()
		{
			_messenger.Send(new InvokeViewModelMessage(_welcomeViewModel));
		}
    }
}
