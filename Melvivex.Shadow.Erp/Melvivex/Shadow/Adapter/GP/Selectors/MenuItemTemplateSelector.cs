/*
 * Chooses the data template a sync menu item is drawn with, looking the template up among the
 * container's resources and returning null for any other item.
 */
using System.Windows;
using System.Windows.Controls;
using Melvivex.Shadow.Adapter.GP.ViewModels;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Adapter.GP.Selectors
{
    public class MenuItemTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;
            // Casting with as gives null for a container that is not a FrameworkElement, so such a
            // container is rejected by this requirement.
            element.RequireNotNull("container");

            // Types are compared exactly, so a subclass of either view model gets no template.
            if (item != null && item.GetType() == typeof (GPSyncMenuItemWithPollingViewModel))
            {
                return element.FindResource("MenuItemWithPollingTemplate") as DataTemplate;
            }

            if (item != null && item.GetType() == typeof (GPSyncMenuItemViewModel))
            {
                return element.FindResource("MenuItemTemplate") as DataTemplate;
            }

            return null;
        }
    }
}
