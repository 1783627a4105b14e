/*
 * The Payables dashboard tile. DashboardSyncBaseViewModel supplies the count, load and navigate
 * behaviour, and this class fixes the header and body text and picks SyncOptionsEnum.Payables. The
 * IPayablesSyncPreviewPollingService type argument means only completion messages typed for that
 * service update this tile's count.
 */
using System.Linq.Expressions;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using ICommandGrid = Melvivex.Shadow.Core.Shadow.ViewModels.ICommandGrid;
using Melvivex.Shadow.Core.Shadow.Services.Polling;
using Melvivex.Shadow.CommonUI.ViewModels;
using System.Runtime.CompilerServices;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.ViewModels;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels
{
    public class DashboardPayableViewModel : DashboardSyncBaseViewModel<IPayablesSyncPreviewPollingService>
    {
        public DashboardPayableViewModel(IMessenger messenger, IERPViewModelFactory erpViewModelFactory)
            : base(messenger, erpViewModelFactory)
        {
            Header = "Payables";
            Body = "Ready to be synced";
        }

        protected override SyncOptionsEnum SyncOption
        {
            get { return SyncOptionsEnum.Payables; }
        }
    }
}
