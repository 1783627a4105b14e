/*
 * Merges the view data templates into the running WPF application's resources during module
 * initialization. It does so only when GUI use is configured, the pack URI scheme is registered
 * and an Application instance exists. Otherwise initialization does nothing.
 */
using System;
using System.Windows;

namespace Melvivex.Shadow.Adapter.Shared
{
    public class SharedAdapterModule : ISharedModule
    {
        private readonly ISyncSettings _syncSettings;

        public SharedAdapterModule(ISyncSettings syncSettings)
        {
            _syncSettings = syncSettings;
        }

        public void Initialize()
        {
            if (_syncSettings.UseGui)
            {
                const string key = "pack";
                // The pack scheme is checked first so the component resource URI is not resolved
                // before WPF has registered that scheme.
                if (UriParser.IsKnownScheme(key))
                {
                    var application = Application.Current;
                    if (application != null)
                    {
                        application.Resources.MergedDictionaries.Add(new ResourceDictionary
                        {
                            Source = new Uri("Melvivex.Shadow.Erp;component/Views/DataTemplates.xaml",
                                UriKind.Relative),
                        });
                    }
                }
            }
        }
    }
}
