/*
 * Builds and drives the sync menu: it creates five menu entries, each wired to a RelayCommand that
 * opens a screen by sending InvokeViewModelMessage over the shared messenger. Payments, Payables
 * and Receivables use polling entries that show pending counts, while Sync Results and Settings
 * are plain entries. Every command is enabled by CanSync, and each handler checks
 * _syncAgent.CanSync again before creating its view model. The menu's own visibility is recomputed
 * on every main-region change, and once initialization completes the menu opens the dashboard.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Castle.Core;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Extensions;
using Melvivex.Logging;
using Melvivex.Shadow.BusEvents;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.Managers;
using Melvivex.Shadow.Dynamics;
using Melvivex.Shadow.CommonUI;
using Melvivex.Shadow.CommonUI.ViewModels;
using Melvivex.Shadow.ViewModels;

namespace Melvivex.Shadow.Adapter.GP.ViewModels
{
    public class GPSyncMenuViewModel : ExtendedViewModelBase, ISyncMenu
    {
        private readonly ISyncAgent _syncAgent;

        private readonly ISharedViewModelFactory _sharedViewModelFactory;

        private readonly GpTelemetryPublisher _telemetryPublisher;

        private readonly GPSettingsContext _gpSettingsContext;
        private readonly IVpLogOnManager _vpLogOnManager;

        
        /// <summary>
        /// Sample entries shown by the designer-time constructor through InitializeForDesigner.
        /// </summary>
        private class Designer
        {
            public const string PollString = "-1";

            public Designer()
            {
                MenuItems.
                    ForEach(x => x.PollString = PollString);
            }

            public static readonly IEnumerable<GPSyncMenuItemWithPollingViewModel> MenuItems =
                new List<GPSyncMenuItemWithPollingViewModel>()
                {
                    new GPSyncMenuItemWithPollingViewModel(new[] {"GPReadyToSyncViewModelSyncPaymentCommand"}, SyncOptionsEnum.Payments,null, "Payments", null),
                    new GPSyncMenuItemWithPollingViewModel(new[] {"GPReadyToSyncViewModelSyncAP"}, SyncOptionsEnum.Payables, null, "Payables", null),
                    new GPSyncMenuItemWithPollingViewModel(new[] {"GPReadyToSyncViewModelSyncAR"}, SyncOptionsEnum.Receivables, null,"Receivables", null),
                };

        }
        
        /// <summary>
        ///     Used for the WPF Designer
        /// </summary>
        [DoNotSelect]
        public GPSyncMenuViewModel()
        {
            InitializeForDesigner();
        }

        
        /// <summary>
        /// Registers for initialization and region messages before building the menu. Each entry
        /// then registers itself on the same messenger, so the menu and all its entries respond to
        /// a single MainRegionChangedMessage.
        /// </summary>
        public GPSyncMenuViewModel(ISyncAgent syncAgent, IMessenger messenger, 
            GpTelemetryPublisher telemetryPublisher, 
            ISharedViewModelFactory sharedViewModelFactory, GPSettingsContext gpSettingsContext, 
            IVpLogOnManager vpLogOnManager) : base(messenger)
        {
            syncAgent.RequireNotNull("syncAgent");
            sharedViewModelFactory.RequireNotNull("sharedViewModelFactory");

            _syncAgent = syncAgent;
            _telemetryPublisher = telemetryPublisher;
            _sharedViewModelFactory = sharedViewModelFactory;
            _gpSettingsContext = gpSettingsContext;
            _vpLogOnManager = vpLogOnManager;
            MessengerInstance.Register<InitializationCompletedMessage>(this, InitializationCompleted);
            MessengerInstance.Register<MainRegionChangedMessage>(this, OnMainRegionChanged);

            SetupSyncMenu();
        }

        /// <summary>
        /// Set by SetupSyncMenu, or by InitializeForDesigner in the designer; the view binds to
        /// this list.
        /// </summary>
        public IEnumerable<GPSyncMenuItemViewModel> MenuItems { get; set; }


        /// <summary>
        /// Stricter than CanSync in that it also needs GP settings initialized and no company
        /// change under way. It ignores whether a sync is running, though, so the menu stays
        /// visible during a sync while its commands are disabled.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                var isConnected = _vpLogOnManager.IsConnected;
                return _syncAgent.CanSync && (isConnected) &&
                    _gpSettingsContext.IsInitialized && !_vpLogOnManager.IsChangingCompanies;

            }
        }
        
        /// <summary>
        ///     Initialization method for the WPF designer
        /// </summary>
        public void InitializeForDesigner()
        {
            MenuItems = Designer.MenuItems;
        }

        private void SetupSyncMenu()
        {
            // Each command's can-execute predicate is CanSync, so all five entries are disabled
            // together while disconnected or during a sync.
            var syncPaymentsCommand = new RelayCommand(() => SwitchToView(SetupSyncPaymentReadyView),
                () => CanSync);
            var syncApCommand = new RelayCommand(() => SwitchToView(SetupSyncAPReadyView), () => CanSync);
            var syncArCommand = new RelayCommand(() => SwitchToView(SetupSyncARReadyView), () => CanSync);
            var syncResultCommand = new RelayCommand(() => SwitchToView(LoadSyncResultView), () => CanSync);
            var syncFilterCommand = new RelayCommand(SetupSyncFilter, () => CanSync);

            var syncPaymentsMenu = new GPSyncMenuItemWithPollingViewModel(new[] { "GPReadyToSyncViewModelSyncPaymentCommand"}, SyncOptionsEnum.Payments, syncPaymentsCommand, "Payments", MessengerInstance);
            // Payables lists two identifiers, so its entry stays highlighted both on its
            // ready-to-sync screen and on SyncInboundPayableViewModel.
            var syncApMenu = new GPSyncMenuItemWithPollingViewModel(new[] { "GPReadyToSyncViewModelSyncAP", "SyncInboundPayableViewModel"}, SyncOptionsEnum.Payables, syncApCommand, "Payables", MessengerInstance);
            var syncArMenu = new GPSyncMenuItemWithPollingViewModel(new[] {"GPReadyToSyncViewModelSyncAR"}, SyncOptionsEnum.Receivables, syncArCommand, "Receivables", MessengerInstance);
            var syncResultMenu = new GPSyncMenuItemViewModel(new[] {"GPSyncResultViewModel"}, syncResultCommand,
                "Sync Results", MessengerInstance);

            var syncFilterMenu = new GPSyncMenuItemViewModel(new[] {"SettingsViewModel"}, syncFilterCommand, "Settings",MessengerInstance);

            // List order sets the menu order: Payments, Payables, Receivables, Sync Results,
            // Settings.
            MenuItems = new List<GPSyncMenuItemViewModel>()
            {
                syncPaymentsMenu,
                syncApMenu,
                syncArMenu,
                syncResultMenu,
                syncFilterMenu
            };
        }

        private void OnMainRegionChanged(MainRegionChangedMessage message)
        {
            message.RequireNotNull("message");

            // IsVisible is computed on each read, so raising the change is what makes the view
            // evaluate it again after a region switch.
            RaisePropertyChanged(() => IsVisible);
        }
        

        public bool CanSync
        {
            get
            {
                var isConnected = _vpLogOnManager.IsConnected;
                // A running sync disables every menu command, so no other sync screen can be
                // opened from the menu during the run.
                var progressBarVisible = SyncAgentContext.IsSyncInProgress;

                return _syncAgent.CanSync && isConnected && !progressBarVisible;
            }
        }

        /// <summary>
        ///  Calls the given action that switches to the view
        /// </summary>
        /// <param name="viewAction">The view action to call that is used to switch to the view</param>
        private static void SwitchToView(Action viewAction)
        {
            // Runs the action directly on the caller's thread, so the command performs its view
            // setup at once.
            viewAction();
        }


        private void SetupSyncAPReadyView()
        {
            // Guards only on the agent at run time, with InvalidOperationException as the failure
            // type. Connection and in-progress state are left to the command's CanSync predicate.
            Check.Requires<InvalidOperationException>(_syncAgent.CanSync);
            // Sends the ready-to-sync screen for payables; the receivables and payments handlers
            // below differ only in the SyncOptionsEnum value.
            var viewModel = ViewModelFactory.GpReadyToSync(SyncOptionsEnum.Payables);
            MessengerInstance.Send(new InvokeViewModelMessage(viewModel));
        }

        private void SetupSyncARReadyView()
        {
            Check.Requires<InvalidOperationException>(_syncAgent.CanSync);
            var viewModel = ViewModelFactory.GpReadyToSync(SyncOptionsEnum.Receivables);
            MessengerInstance.Send(new InvokeViewModelMessage(viewModel));
        }

        private void SetupSyncPaymentReadyView()
        {
            Check.Requires<InvalidOperationException>(_syncAgent.CanSync);
            var viewModel = ViewModelFactory.GpReadyToSync(SyncOptionsEnum.Payments);
            MessengerInstance.Send(new InvokeViewModelMessage(viewModel));
        }

        private void LoadSyncResultView()
        {
            Check.Requires<InvalidOperationException>(_syncAgent.CanSync);
            var viewModel = ViewModelFactory.GPSyncFinished(null);
            MessengerInstance.Send(new InvokeViewModelMessage(viewModel));
        }

        

        private void InitializationCompleted(InitializationCompletedMessage initializationCompletedMessage)
        {
            // Telemetry is published before the guard, so the stop marker is recorded even when
            // the agent cannot sync.
            _telemetryPublisher.PublishSingleValueTelemetryMessage("InitializationCompleted","Stop");
            
            Check.Requires<InvalidOperationException>(_syncAgent.CanSync);
            // The dashboard is the first screen shown after initialization.
            IViewModel viewModel = _sharedViewModelFactory.Dashboard;
            MessengerInstance.Send(new InvokeViewModelMessage(viewModel));
        }

        private void SetupSyncFilter()
        {
            // Marks the start of the settings flow in telemetry before the guard runs.
            _telemetryPublisher.PublishSingleValueTelemetryMessage("SyncAgent.Sync.SetupSyncFilter","Start");
             
            Check.Requires<InvalidOperationException>(_syncAgent.CanSync);
            // Opens settings directly on the SyncFilter tab.
            var viewModel = _sharedViewModelFactory.Settings(SettingsTabEnum.SyncFilter);
            MessengerInstance.Send(new InvokeViewModelMessage(viewModel));
        }
    }
}
