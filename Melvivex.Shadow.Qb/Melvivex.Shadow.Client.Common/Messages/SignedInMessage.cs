namespace Melvivex.Shadow.Client.Common.Messages
{
    /// <summary>
    /// Sent once the user has signed in and the home view is being built.
    /// </summary>
    public class SignedInMessage
    {
    }
}
