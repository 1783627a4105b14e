/*
 * Identifies this adapter as the GP accounting package module. When a WPF user interface is
 * running, it merges the assembly's view templates into the application resources.
 */
namespace Melvivex.Shadow.Dynamics
{
    using System;
    using System.Reflection;
    using System.Windows;
    using RalveVio.Core.CodeContracts;
    using DORSANO.Sync.Contracts;

    public class DynamicsGpAdapterModule : IErpAdapterModule
    {
        private readonly ISyncSettings _syncSettings;

        public DynamicsGpAdapterModule(ISyncSettings syncSettings)
        {
            syncSettings.RequireNotNull("syncSettings");

            _syncSettings = syncSettings;
        }


        #region Implementation of IErpAdapterModule

        public AccountingPackageType AccountingPackageAdapter
        {
            get { return AccountingPackageType.GP; }
        }

        public void Initialize()
        {
            // Headless runs, and processes with no WPF Application or no registered pack scheme,
            // return here before the component URI below is built.
            if (!_syncSettings.UseGui || !UriParser.IsKnownScheme("pack") ||
                Application.Current == null)
            {
                return;
            }

            // The assembly's short name forms the component path, so an assembly named X loads
            // X;component/Views/ViewTemplates.xaml.
            var assemblyName = Assembly.GetAssembly(typeof(DynamicsGpAdapterModule)).GetName().Name;

            Application.Current.Resources.MergedDictionaries.Add(
                new ResourceDictionary
                {
                    Source = new Uri(string.Format("{0};component/Views/ViewTemplates.xaml", assemblyName),
                                     UriKind.Relative)
                }
                );
        }

        #endregion
    }
}
