/*
 * When the module initializes, it merges this assembly's ModuleTemplates.xaml resource dictionary
 * into the running WPF application's resources.
 */
namespace Melvivex.Shadow.Client.Invoices
{
    using System;
    using System.Reflection;
    using System.Windows;

    using Melvivex.Shadow.Domain.Sync;

    public class InvoicesModule : IModule
    {
        public void Initialize()
        {
            // The merge is skipped when the pack scheme is not registered or no current
            // Application exists, so Initialize does nothing outside a running WPF app.
            if (UriParser.IsKnownScheme("pack"))
            {
                if (Application.Current != null)
                {
                    // Builds a relative component URI from the assembly's simple name, for example
                    // Foo;component/Views/ModuleTemplates.xaml for an assembly named Foo.
                    var assemblyName = Assembly.GetAssembly(typeof(InvoicesModule)).GetName().Name;
                    Application.Current.Resources.MergedDictionaries.Add(
                        new ResourceDictionary
                        {
                            Source = new Uri(
                                string.Format(
                                    "{0};component/Views/ModuleTemplates.xaml", assemblyName),
                                UriKind.Relative)
                        });
                }
            }
        }
    }
}
