/*
 * Empty class with no members, so only its type carries meaning.
 */
namespace Melvivex.Shadow.Client.GeneralSettings.Messages
{
    public class CloseApplicationMessage
    {
    }
}
