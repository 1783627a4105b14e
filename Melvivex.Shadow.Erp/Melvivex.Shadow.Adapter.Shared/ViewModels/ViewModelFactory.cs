using System;
using System.Diagnostics.CodeAnalysis;
using GalaSoft.MvvmLight;
using log4net;
using CommonServiceLocator;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels
{
    /// <summary>
    /// Provides a host for hosting ViewModels.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors", Justification = "Needs to be instantiated by xaml.")]
    public class ViewModelFactory
    {
        /// <summary>
        /// Gets the SyncInProgress viewmodel.
        /// </summary>
        /// <returns>A SyncInProgressViewModel instance from the container.</returns>
        public static SyncInProgressViewModel SyncInProgress
        {
            // Each read resolves again, so the instance's lifetime follows the container
            // registration.
            get
            {
                return Create<SyncInProgressViewModel>();
            }
        }

        /// <summary>
        /// Gets the Main viewmodel.
        /// </summary>
        /// <returns>A DefaultViewModel instance from the container.</returns>
        public static DefaultViewModel Main
        {
            get
            {
                return Create<DefaultViewModel>();
            }
        }

        /// <summary>
        /// Creates the specified ViewModel using the ComponentHost.
        /// </summary>
        /// <typeparam name="T">The VideModel type to create.</typeparam>
        /// <returns>The created ViewModel.</returns>
        private static T Create<T>() where T : Melvivex.Shadow.ViewModels.IViewModel, new()
        {
            try
            {
                // The new() constraint serves design mode, where the parameterless constructor is
                // used; at run time the service locator supplies the instance.
                return ViewModelBase.IsInDesignModeStatic
                    ? new T()
                    : ServiceLocator.Current.GetInstance<T>();
            }
            catch (Exception ex)
            {
                // Resolution failures are logged as fatal, then rethrown with the original stack.
                LogManager.GetLogger(typeof(ViewModelFactory)).Fatal(ex);
                throw;
            }
        }
    }
}
