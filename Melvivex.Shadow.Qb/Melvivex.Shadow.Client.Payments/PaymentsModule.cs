using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments
{
    /// <summary>
    /// This module deals with the fetching of payment receipts from QuickBooks and then sending payments to QuickBooks via MelviVex.com
    /// </summary>
    public class PaymentsModule : IModule
    {
        public void Initialize()
        {
            // This copies the UI Elements for Presenting Payment Receipts and Sending Payments
            if (UriParser.IsKnownScheme("pack") && Application.Current != null)
            {
                // The component URI needs the assembly's short name to resolve the XAML inside
                // this assembly.
                var assemblyName = Assembly.GetAssembly(typeof(PaymentsModule)).GetName().Name;
                Application.Current.Resources.MergedDictionaries.Add(
                    new ResourceDictionary { Source = new Uri($"{assemblyName};component/Views/ModuleTemplates.xaml", UriKind.Relative) });
            }
        }
    }
}
