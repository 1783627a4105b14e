/*
 * Merges this assembly's Views/ModuleTemplates.xaml into the application's resources at module
 * start-up, so its templates can be found by the rest of the UI.
 */
using System;
using System.Reflection;
using System.Windows;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.FilterEntities
{
    public class FilterEntitiesModule : IModule
    {
        public void Initialize()
        {
            // Without a registered pack scheme or a running Application, the URI could not be
            // resolved, so the merge is skipped.
            if (UriParser.IsKnownScheme("pack") && Application.Current != null)
            {
                // The relative pack URI needs the assembly's short name, e.g.
                // "Name;component/Views/ModuleTemplates.xaml".
                string name = Assembly.GetAssembly(typeof (FilterEntitiesModule)).GetName().Name;

                Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary
                {
                    Source =
                        new Uri(string.Format("{0};component/Views/ModuleTemplates.xaml", name),
                            UriKind.Relative)
                });
            }
        }
    }
}
