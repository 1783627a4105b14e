namespace Melvivex.Shadow.Client.Common.Messages
{
    /// <summary>
    /// Asks the program to restart.
    /// </summary>
    public class RequestRestartMessage
    {
    }
}
