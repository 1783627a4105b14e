/*
 * Chooses the cell template for a row of the sync preview summary from the row's flags, fetching
 * it from the container's resources. The import flag is checked before the enabled flag, so import
 * rows get the import template either way. Other rows get the detailed template when disabled and
 * the simple one when enabled, and an item that is not a summary row gets null.
 */
using System.Windows;
using System.Windows.Controls;
using Melvivex.Shadow.Adapter.Shared.ViewModels;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Adapter.GP.Selectors
{
    public class PreviewSyncTypeCellSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;
            // An as-cast gives null for any non-FrameworkElement container, which this requirement
            // then rejects.
            element.RequireNotNull("container");

            var syncSummaryInfo = item as SyncPreviewSummaryInfo;
            if (syncSummaryInfo == null)
            {
                return null;
            }

            if (syncSummaryInfo.IsImportRow)
            {
                return element.FindResource("ImportSyncTypeDataTemplate") as DataTemplate;
            }

            if (!syncSummaryInfo.Enabled)
            {
                return element.FindResource("DetailedSyncTypeDataTemplate") as DataTemplate;
            }

            return syncSummaryInfo.Enabled ? element.FindResource("SimpleSyncTypeDataTemplate") as DataTemplate : null;
        }
    }
}
