/*
 * Contract that turns a raw email-edit result message into text for the user.
 */
namespace Melvivex.Shadow.Adapter.Shared.Services
{
    public interface IEditEmailResultMessageConverter
    {
        string GetUserFriendlyMessage(string rawResultMessage);
    }
}
