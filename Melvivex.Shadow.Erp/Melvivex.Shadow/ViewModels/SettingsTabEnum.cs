namespace Melvivex.Shadow.ViewModels
{
    /// <summary>
    /// The tabs of the settings screen, in tab order (the value is the tab index).
    /// </summary>
    public enum SettingsTabEnum
    {
        General = 0,
        Payables = 1,
        Receivables = 2,
        SyncFilter = 3
    }
}
