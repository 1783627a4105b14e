/*
 * A fixed dashboard tile titled "Help" with an empty body and count; it has no commands and no
 * state beyond those three plain properties.
 */
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Core.Shadow.ViewModels;
using Melvivex.Shadow.CommonUI.ViewModels;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels
{
    public class DashboardHelpViewModel : ShadowViewModelBase, ICommandGrid
    {
        public DashboardHelpViewModel()
        {
            Header = "Help";
            Body = string.Empty;
            Count = string.Empty;
        }

        public string Header { get; set; }
        public string Body { get; set; }
        public string Count { get; set; }
    }
}
