/*
 * Kinds of settings workflow, with a separate None member.
 */
namespace Melvivex.Shadow.Client.GeneralSettings.ViewModels
{
    public enum SettingsWorkflowType
    {
        DateRangeSelection,
        FilterEntities,
        AutoSyncSettings,
        None
    }
}
