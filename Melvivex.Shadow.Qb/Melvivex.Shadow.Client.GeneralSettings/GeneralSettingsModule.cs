/*
 * Merges this assembly's Views/ModuleTemplates.xaml into the application-wide resources on
 * initialization.
 */
using System;
using System.Reflection;
using System.Windows;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.GeneralSettings
{
  public class GeneralSettingsModule : IModule
  {
    public void Initialize()
    {
      // Skipped when the pack scheme is unregistered or no Application exists, because the
      // component URI could not resolve then.
      if (UriParser.IsKnownScheme("pack") && Application.Current != null)
      {
        string moduleName = Assembly.GetAssembly(typeof(GeneralSettingsModule)).GetName().Name;
        Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(String.Format("{0};component/Views/ModuleTemplates.xaml", moduleName), UriKind.Relative) });
      }
    }
  }
}
