/*
 * Builds view models for the GP sync screens by resolving them from the global service locator.
 * Each builder then applies the setup that screen needs before returning it. Inputs are assigned
 * before the call that initializes or populates the view model. In design mode no lookup happens
 * and GetInstance returns the type's default value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using GalaSoft.MvvmLight;
using log4net;
using CommonServiceLocator;
using Melvivex.Shadow.Adapter.Shared.ViewModels.Settings;
using Melvivex.Shadow.Dynamics.SyncAdapters;
using Melvivex.Shadow.ViewModels;

namespace Melvivex.Shadow.Adapter.GP.ViewModels
{
    [SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors", Justification = "Needs to be instantiated by xaml.")]
    public class ViewModelFactory
    {
        public static SettingsViewModel GPSyncFilter(int tabIndex)
        {
            var ret = Create<SettingsViewModel>();
            ret.TabIndex = tabIndex;
            return ret;
        }

        public static GPSyncResultViewModel GPSyncFinished(IEnumerable<SyncRequestMetadata> metadata)
        {
            var ret = Create<GPSyncResultViewModel>();
            ret.SyncRequestsMetadata = metadata;
            // Results are populated only after the metadata collection has been assigned on the
            // line above.
            ret.PopulateGPSyncResults();
            return ret;
        }

        public static GPReadyToSyncViewModel GpReadyToSync(SyncOptionsEnum syncOption)
        {
            var ret = Create<GPReadyToSyncViewModel>();
            // The sync option is handed in through Initialize rather than set as a property, right
            // after resolution.
            ret.Initialize(syncOption);
            return ret;
        }

        public static IViewModel SyncInboundPayable()
        {
            return Create<SyncInboundPayableViewModel>();
        }

        public static T GetInstance<T>()
        {
            if (ViewModelBase.IsInDesignModeStatic)
            {
                return default(T);
            }

            try
            {
                // The instance comes from whatever container the global locator was configured
                // with, so the lifetime of the view model, shared or new, is decided there.
                return ServiceLocator.Current.GetInstance<T>();
            }
            catch (Exception ex)
            {
                // A failed resolution is logged as fatal under this class's logger and then
                // rethrown; the bare throw keeps the original stack trace.
                var logger = LogManager.GetLogger(typeof (ViewModelFactory));
                logger.Fatal(ex);

                throw;
            }
        }

        /// <summary>
        /// Limits resolution to IViewModel types for the screen builders above, while GetInstance
        /// stays open to any type.
        /// </summary>
        private static T Create<T>() where T : IViewModel
        {
            return GetInstance<T>();
        }
    }
}
