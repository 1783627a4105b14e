/*
 * The Payments dashboard tile: it sets its texts and chooses SyncOptionsEnum.Payment. Its type
 * argument limits count updates to completions typed for IPaymentsSyncPreviewPollingService.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Core.Shadow.Services.Polling;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.ViewModels;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels
{
    public class DashboardPaymentViewModel : DashboardSyncBaseViewModel<IPaymentsSyncPreviewPollingService>
    {
        public DashboardPaymentViewModel(IMessenger messenger, IERPViewModelFactory erpViewModelFactory)
            : base(messenger, erpViewModelFactory)
        {
            Header = "Payments";
            Body = "Ready to be sent";
        }

        /// <summary>
        /// Read by the base class only when the tile loads or is clicked.
        /// </summary>
        protected override SyncOptionsEnum SyncOption
        {
            get { return SyncOptionsEnum.Payment; }
        }
    }
}
