/*
 * Builds the signed-in home screen and forwards automatic sync ticks. Run adds the settings
 * activities to the main view model and broadcasts a SignedInMessage. It then creates a
 * HomeViewModel that holds the payable and receivable responsibilities and places it in the main
 * window region. RunAutoSyncAsync hands a timer tick to the same auto-sync workflow invoker that
 * the home view model is given, so both act on shared sync state.
 */
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Common.Messages;
using Melvivex.Shadow.Domain;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.ViewModels;

namespace Melvivex.Shadow.Service
{
    public class HubController
    {
        readonly PayableResponsibility _payableResponsibility;
        readonly ReceivableResponsibility _receivableResponsibility;
        readonly IMessenger _messengerInstance;
        readonly SettingsActivityCollectionFactory _settingsActivityCollectionFactory;
        readonly MainViewModel _mainViewModel;
        readonly IMainWindowRegions _mainWindowRegions;
        readonly AutoSyncWorkflowInvoker _autoSyncWorkflowInvoker;
        readonly IAutoSyncSettings _autoSyncSettings;
        readonly IResponsibilitySettings _responsibilitySettings;

        /// <summary>
        /// Set only by Run, so it stays null until Run has been called.
        /// </summary>
        HomeViewModel _homeViewModel;

        public HubController(PayableResponsibility payableResponsibility, ReceivableResponsibility receivableResponsibility, IMessenger messengerInstance, SettingsActivityCollectionFactory settingsActivityCollectionFactory, MainViewModel mainViewModel, IMainWindowRegions mainWindowRegions, AutoSyncWorkflowInvoker autoSyncWorkflowInvoker, IAutoSyncSettings autoSyncSettings, IResponsibilitySettings responsibilitySettings)
        {
            _payableResponsibility = payableResponsibility;
            _receivableResponsibility = receivableResponsibility;
            _messengerInstance = messengerInstance;
            _settingsActivityCollectionFactory = settingsActivityCollectionFactory;
            _mainViewModel = mainViewModel;
            _mainWindowRegions = mainWindowRegions;
            _autoSyncWorkflowInvoker = autoSyncWorkflowInvoker;
            _autoSyncSettings = autoSyncSettings;
            _responsibilitySettings = responsibilitySettings;
        }

        public void Run()
        {
            _mainViewModel.AddSettingsActivities(_settingsActivityCollectionFactory.MakeSettingsActivities());
            // Sent before the home view model is created, so only recipients already registered on
            // the messenger receive it.
            _messengerInstance.Send(new SignedInMessage());

            _homeViewModel = new HomeViewModel(_messengerInstance, _autoSyncWorkflowInvoker, _autoSyncSettings, _responsibilitySettings)
            {
                Responsibilities = new ResponsibilityBase[]
                {
                    _payableResponsibility,
                    _receivableResponsibility
                }
            };

            // Assigning the region puts the home view on screen; each Run call builds a new
            // HomeViewModel and replaces the one shown.
            _mainWindowRegions.MainRegion = _homeViewModel;
        }

        /// <summary>
        /// Awaiting lets exceptions from the timer workflow reach the caller.
        /// </summary>
        public async Task RunAutoSyncAsync()
        {
            await _autoSyncWorkflowInvoker.TimerElapsedAsync();
        }
    }
}
