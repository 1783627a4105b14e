/*
 * Two-value enum marking a clock time as AM or PM.
 */
namespace Melvivex.Shadow.Client.GeneralSettings.ViewModels
{
    public enum TimePeriod
    {
        AM,
        PM
    }
}
