/*
 * Hands out the GP adapter's step view models. Most are resolved through the global service
 * locator on each property access, and ReadyToSync and SyncFilter are delegated to the static
 * ViewModelFactory. Whether a call yields a new instance or a shared one depends on how the
 * container registers each type.
 */
namespace Melvivex.Shadow.Adapter.GP.ViewModels
{
    using Adapter.Shared.Services;
    using DORSANO.Sync.Contracts;
    using CommonServiceLocator;

    using Melvivex.Shadow.ViewModels;
    using Melvivex.ViewModels;

    public class GPViewModelFactory : IGPViewModelFactory
    {
        #region IERPViewModelFactory Members

        /// <summary>
        /// Each read of these properties performs a new resolve, so a caller that needs the same
        /// instance again should keep the returned reference.
        /// </summary>
        public IViewModel Checklist => ServiceLocator.Current.GetInstance<GPChecklistViewModel>();

        public IDboAccessRequestViewModel DboAccessRequest
            => ServiceLocator.Current.GetInstance<GPDboAccessRequestViewModel>();

        public IViewModel ErpLogOn => ServiceLocator.Current.GetInstance<GPLogOnViewModel>();

        public IViewModel PickGpCompanies => ServiceLocator.Current.GetInstance<PickGpCompaniesViewModel>();
        public IViewModel PickArchiveLocation => ServiceLocator.Current.GetInstance<PickArchiveLocationViewModel>();

        #endregion

        public IViewModel GPLogOnSetup => ServiceLocator.Current.GetInstance<GPLogOnSetupViewModel>();

        public IViewModel GPSystemDbSetup => ServiceLocator.Current.GetInstance<GPSystemDbSetupViewModel>();

        public IViewModel ReadyToSync(SyncOptionsEnum syncOption)
        {
            return ViewModelFactory.GpReadyToSync(syncOption);
        }

        public IViewModel SyncFilter(int tabIndex)
        {
            return ViewModelFactory.GPSyncFilter(tabIndex);
        }
    }
}
