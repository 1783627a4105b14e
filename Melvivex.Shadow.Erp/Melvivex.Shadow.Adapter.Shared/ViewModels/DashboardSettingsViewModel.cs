/*
 * Dashboard tile that opens the settings screen on a chosen tab. Each of the three commands asks
 * ISharedViewModelFactory for a settings view model with the General, Receivables or Payables tab
 * selected. It then sends that view model in an InvokeViewModelMessage, and whichever recipient
 * handles that message shows it. Header, Body and Count are set once in the constructor and raise
 * no change notification.
 */
using System.Runtime.CompilerServices;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.ViewModels;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.ViewModels;
using Melvivex.Shadow.CommonUI.ViewModels;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels
{
    /// <summary>
    /// Settings tile on Dashboard
    /// </summary>
    public class DashboardSettingsViewModel : ShadowViewModelBase, ICommandGrid
    {
        private readonly ISharedViewModelFactory _sharedViewModelFactory;
        private readonly ICommand _generalCommand;
        private readonly ICommand _receivablesCommand;
        private readonly ICommand _payablesCommand;

        public string Header { get; set; }
        public string Body { get; set; }
        public string Count { get; set; }

        public DashboardSettingsViewModel(IMessenger messenger, IERPViewModelFactory erpViewModelFactory, ISharedViewModelFactory sharedViewModelFactory)
            : base(messenger)
        {
            // The ERP factory is checked but not kept; the commands use only the shared factory.
            erpViewModelFactory.RequireNotNull(() => erpViewModelFactory);
            sharedViewModelFactory.RequireNotNull(() => sharedViewModelFactory);

            _sharedViewModelFactory = sharedViewModelFactory;

            Header = "Settings";
            Body = string.Empty;
            Count = string.Empty;
            // Each command is created once and exposed through a read-only property, so bindings
            // always see the same instance.
            _generalCommand = new RelayCommand(OnGeneral);
            _receivablesCommand = new RelayCommand(OnReceivables);
            _payablesCommand = new RelayCommand(OnPayables);
        }

        public ICommand GeneralCommand
        {
            get { return _generalCommand; }
        }

        public ICommand ReceivablesCommand
        {
            get { return _receivablesCommand; }
        }

        public ICommand PayablesCommand
        {
            get { return _payablesCommand; }
        }

        private void OnGeneral()
        {
            MessengerInstance.Send(new InvokeViewModelMessage(_sharedViewModelFactory.Settings(SettingsTabEnum.General)));
        }

        private void OnPayables()
        {
            MessengerInstance.Send(new InvokeViewModelMessage(_sharedViewModelFactory.Settings(SettingsTabEnum.Payables)));
        }

        private void OnReceivables()
        {
            MessengerInstance.Send(new InvokeViewModelMessage(_sharedViewModelFactory.Settings(SettingsTabEnum.Receivables)));
        }
    }
}
