/*
 * Merges the ModuleTemplates.xaml resource dictionary from this assembly into the running WPF
 * application's resources. It does nothing when the pack URI scheme is not registered or when no
 * Application exists.
 */
using System;
using System.Reflection;
using System.Windows;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Bills
{
    public class BillsModule : IModule
    {
        public void Initialize()
        {
            if (!UriParser.IsKnownScheme("pack"))
            {
                return;
            }

            if (Application.Current == null)
            {
                return;
            }

            var assemblyName = Assembly.GetAssembly(typeof(BillsModule)).GetName().Name;
            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri($"{assemblyName};component/Views/ModuleTemplates.xaml", UriKind.Relative) });
        }
    }
}
