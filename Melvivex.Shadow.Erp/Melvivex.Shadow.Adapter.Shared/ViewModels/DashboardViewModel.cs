/*
 * Builds the dashboard as a fixed list of six tiles that all share the one messenger: payments,
 * payables, receivables, settings, help and email density. The collection keeps the order of the
 * array. The tiles are created directly here rather than through a factory, and the collection is
 * filled once in the constructor.
 */
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Core.Shadow.Services;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.Services.Polling;
using Melvivex.Shadow.Core.Shadow.ViewModels;
using Melvivex.Shadow.CommonUI.ViewModels;
using Melvivex.Shadow.ViewModels;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels
{
    public class DashboardViewModel : ShadowViewModelBase
    {
        public DashboardViewModel(IMessenger messenger, IERPViewModelFactory erpViewModelFactory, 
            IErpEmailDensityService erpEmailDensityService, ISharedViewModelFactory sharedViewModelFactory) : base(messenger)
        {
            // Only this factory is checked here; the email density service and shared factory are
            // passed to RequireNotNull by the tile constructors that take them.
            erpViewModelFactory.RequireNotNull("erpViewModelFactory");

            var list = new ICommandGrid[]
            {
                new DashboardPaymentViewModel(messenger, erpViewModelFactory),
                new DashboardPayableViewModel(messenger, erpViewModelFactory),
                new DashboardReceivableViewModel(messenger, erpViewModelFactory),
                new DashboardSettingsViewModel(messenger, erpViewModelFactory, sharedViewModelFactory),
                new DashboardHelpViewModel(),
                new DashboardEmailDensityViewModel(messenger, erpEmailDensityService, erpViewModelFactory)
            };

            CommandGrid = new ObservableCollection<ICommandGrid>(list);
        }

        public ObservableCollection<ICommandGrid> CommandGrid { get; set; }
    }
}
