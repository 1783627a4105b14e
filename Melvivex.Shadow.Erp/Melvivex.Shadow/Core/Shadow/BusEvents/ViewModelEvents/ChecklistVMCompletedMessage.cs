namespace Melvivex.Shadow.Core.Shadow.BusEvents.ViewModelEvents
{
    /// <summary>
    /// Sent when the user leaves the checklist screen of the first-run setup.
    /// </summary>
    public class ChecklistVMCompletedMessage
    {
    }
}
