/*
 * Empty signal: MainViewModel clears the active responsibility and ends the activity.
 */
namespace Melvivex.Shadow.Messages
{
    public class EndResponsibilityMessage
    {
    }
}
