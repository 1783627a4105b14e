namespace Melvivex.Shadow.Client.Common.Messages
{
    /// <summary>
    /// Asks the main window to let the user choose another QuickBooks company file.
    /// </summary>
    public class RequestChangeFileMessage
    {
    }
}
