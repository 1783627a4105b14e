/*
 * Runs a four-step setup wizard by listening for completion messages on a shared messenger and
 * answering each one with the next or previous view model to show. Execute opens the first step.
 * The constructor registers every handler beforehand, and later steps are routed only through
 * those registrations. The steps run in this order: log-on setup, system database setup, company
 * picking, then archive location. Back on a step reopens the one before it, and Next on the last
 * step sends a completion message typed on IERPSetupLogOnManager instead of showing a view model.
 */
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Adapter.GP.ViewModels;
using Melvivex.Shadow.BusEvents;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using ViewModelEvents = Melvivex.Shadow.Core.Shadow.BusEvents.ViewModelEvents;
using Melvivex.Shadow.Core.Shadow.Managers;
using Melvivex.ViewModels;

namespace Melvivex.Managers
{
    public class GPSetupLogOnManager : IERPSetupLogOnManager
    {
        private readonly IMessenger _messenger;
        private readonly IGPViewModelFactory _viewModelFactory;

        public GPSetupLogOnManager(IMessenger messenger, IGPViewModelFactory viewModelFactory)
        {
            messenger.RequireNotNull("messenger");
            viewModelFactory.RequireNotNull("viewModelFactory");

            _messenger = messenger;
            _viewModelFactory = viewModelFactory;
            // The log-on step's completion carries no direction, so any completion of it moves
            // forward to system database setup, and no step comes before it to go back to.
            _messenger.Register<CompletionMessage<GPLogOnSetupViewModel>>(this,x => _messenger.Send(new InvokeViewModelMessage(_viewModelFactory.GPSystemDbSetup)));
            _messenger.Register<CompletionMessage<GPSystemDbSetupViewModel, ViewModelEvents.NavigationDirection>>(this, 
                x => 
                {
                    // Only Back and Next are handled here and in the two handlers below; any other
                    // direction falls through the switch and nothing new is shown.
                    switch(x.Context)
                    {
                        case ViewModelEvents.NavigationDirection.Back:
                            _messenger.Send(new InvokeViewModelMessage(_viewModelFactory.GPLogOnSetup));
                            break;

                        case ViewModelEvents.NavigationDirection.Next:
                            _messenger.Send(new InvokeViewModelMessage(_viewModelFactory.PickGpCompanies));
                            break;
                    }
                });
            _messenger.Register<CompletionMessage<PickGpCompaniesViewModel, ViewModelEvents.NavigationDirection>>(this, 
                x => 
                {
                    switch(x.Context)
                    {
                        case ViewModelEvents.NavigationDirection.Back:
                            _messenger.Send(new InvokeViewModelMessage(_viewModelFactory.GPSystemDbSetup));
                            break;

                        case ViewModelEvents.NavigationDirection.Next:
                            _messenger.Send(new InvokeViewModelMessage(_viewModelFactory.PickArchiveLocation));
                            break;
                    }
                });
            _messenger.Register<CompletionMessage<PickArchiveLocationViewModel, ViewModelEvents.NavigationDirection>>(this, 
                x => 
                {
                    switch(x.Context)
                    {
                        case ViewModelEvents.NavigationDirection.Back:
                            _messenger.Send(new InvokeViewModelMessage(_viewModelFactory.PickGpCompanies));
                            break;

                        case ViewModelEvents.NavigationDirection.Next:
                            // The final Next shows no view and instead tells listeners of this
                            // interface-typed completion that the whole setup is finished.
                            _messenger.Send(new CompletionMessage<IERPSetupLogOnManager>());
                            break;
                    }
                });
        }

        public void Execute()
        {
            // Call this only after construction, because reaching every later step depends on the
            // handlers the constructor registered.
            _messenger.Send(new InvokeViewModelMessage(_viewModelFactory.GPLogOnSetup));
        }
    }
}
