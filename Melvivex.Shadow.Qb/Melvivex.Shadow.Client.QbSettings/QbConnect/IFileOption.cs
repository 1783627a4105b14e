/*
 * Declares an empty interface, so implementing it adds no members to a type.
 */
namespace Melvivex.Shadow.Client.QbSettings.QbConnect
{
    public interface IFileOption
    {
    }
}
