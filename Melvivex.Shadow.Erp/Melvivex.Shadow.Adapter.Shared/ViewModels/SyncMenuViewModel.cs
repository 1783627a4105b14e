/*
 * A sync menu that is never visible: IsVisible always returns false, and the class holds no other
 * state.
 */
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.CommonUI;
using Melvivex.Shadow.CommonUI.ViewModels;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels
{
    public class SyncMenuViewModel : ExtendedViewModelBase, ISyncMenu
    {
        public SyncMenuViewModel(IMessenger messenger) : base(messenger)
        {
        }

        public bool IsVisible { get { return false; } }
    }
}
