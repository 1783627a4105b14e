namespace Melvivex.Shadow.Core.Shadow.BusEvents.ViewModelEvents
{
    /// <summary>
    /// Sent when the user leaves the welcome screen of the first-run setup.
    /// </summary>
    public class WelcomeVMCompletedMessage
    {
    }
}
