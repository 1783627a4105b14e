/*
 * Abstract base for screen view models; it adds nothing to ShadowViewModelBase and passes an
 * optional messenger on to it.
 */
namespace Melvivex.Shadow.CommonUI.ViewModels
{
    using GalaSoft.MvvmLight.Messaging;

    /// <summary>
    /// A screen's view model.
    /// </summary>
    public abstract class ExtendedViewModelBase : ShadowViewModelBase
    {
        protected ExtendedViewModelBase()
        {
        }

        protected ExtendedViewModelBase(IMessenger messenger)
            : base(messenger)
        {
        }
    }
}
