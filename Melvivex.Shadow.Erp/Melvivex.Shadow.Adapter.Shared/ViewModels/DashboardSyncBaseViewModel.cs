/*
 * Base for the dashboard tiles that show how many items of one kind are ready to sync. Loading the
 * tile sends a SyncPreviewPollNowMessage for the subclass's SyncOption. Count shows "-" until a
 * CompletionMessage<TPolling, int> arrives, and that message's integer then becomes the shown
 * text. Clicking the tile sends an InvokeViewModelMessage with the ready-to-sync view model for
 * the same option. TPolling serves only as a type key on the messenger, so each subclass receives
 * just the completions typed for it.
 */
using System.Runtime.CompilerServices;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Melvivex.Shadow.BusEvents;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.CommonUI.ViewModels;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.Services.Polling;
using Melvivex.Shadow.Core.Shadow.ViewModels;
using Melvivex.Shadow.ViewModels;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels
{
    public abstract class DashboardSyncBaseViewModel<TPolling> : ShadowViewModelBase, ICommandGrid
    {
        private readonly IERPViewModelFactory _erpViewModelFactory;
        private readonly ICommand _loadedCommand;
        private readonly ICommand _navigateCommand;
        private string _count;

        protected abstract SyncOptionsEnum SyncOption { get; }

        public string Header { get; set; }
        public string Body { get; set; }

        public string Count
        {
            get { return _count; }
            set
            {
                _count = value;
                RaisePropertyChanged(() => Count);
            }
        }

        public ICommand LoadedCommand
        {
            get { return _loadedCommand; }
        }

        public ICommand NavigateCommand
        {
            get { return _navigateCommand; }
        }

        protected DashboardSyncBaseViewModel(IMessenger messenger, IERPViewModelFactory erpViewModelFactory)
            : base(messenger)
        {
            erpViewModelFactory.RequireNotNull("erpViewModelFactory");

            _erpViewModelFactory = erpViewModelFactory;
            _count = "-";
            Footer = "How?";
            _loadedCommand = new RelayCommand(OnLoaded);
            _navigateCommand = new RelayCommand(OnNavigate);
            // Registered without a token, so every CompletionMessage<TPolling, int> sent on this
            // messenger, from any sender, replaces Count.
            this.MessengerInstance.Register<CompletionMessage<TPolling, int>>(this, OnSyncPreviewComplete);
        }

        private void OnNavigate()
        {
            MessengerInstance.Send(new InvokeViewModelMessage(_erpViewModelFactory.ReadyToSync(SyncOption)));
        }

        private void OnLoaded()
        {
            MessengerInstance.Send(new SyncPreviewPollNowMessage(SyncOption));
        }

        private void OnSyncPreviewComplete(CompletionMessage<TPolling, int> obj)
        {
            Count = obj.Context.ToString();
        }

        public string Footer { get; set; }
    }
}
