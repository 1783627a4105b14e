/*
 * Non-generic base for the wait screens, so code can hold any PleaseWaitViewModel<TCompletion>
 * without knowing its completion type.
 */
using System.Linq.Expressions;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.BusEvents;
using Melvivex.Shadow.CommonUI.ViewModels;
using Melvivex.Shadow.ViewModels;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels
{
    public abstract class PleaseWaitViewModel : ShadowViewModelBase
    {
        protected PleaseWaitViewModel(IMessenger messenger) : base(messenger)
        {
        }
    }
}
