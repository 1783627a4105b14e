/*
 * Minimal view model that only passes a messenger, or null, to ExtendedViewModelBase.
 */
using Castle.Core;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.CommonUI.ViewModels;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels
{
    public class DefaultViewModel : ExtendedViewModelBase
    {
        /// <summary>
        /// Castle's container skips this constructor and resolves the messenger one.
        /// </summary>
        [DoNotSelect]
        public DefaultViewModel()
            : base(null)
        {
        }

        public DefaultViewModel(IMessenger messenger)
            : base(messenger)
        {
        }
    }
}
