/*
 * The Receivables dashboard tile: it sets its header and body and selects
 * SyncOptionsEnum.Receivables for polling and navigation. The
 * IReceivablesSyncPreviewPollingService type argument makes it react only to completion messages
 * typed for that service.
 */
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Core.Shadow.Services.Polling;
using Melvivex.Shadow.CommonUI.ViewModels;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.ViewModels;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels
{
    public class DashboardReceivableViewModel : DashboardSyncBaseViewModel<IReceivablesSyncPreviewPollingService>
    {
        public DashboardReceivableViewModel(IMessenger messenger, IERPViewModelFactory erpViewModelFactory)
            : base(messenger, erpViewModelFactory)
        {
            Header = "Receivables";
            Body = "Ready to be synced";
        }

        protected override SyncOptionsEnum SyncOption
        {
            get { return SyncOptionsEnum.Receivables; }
        }
    }
}
