/*
 * Exposes an exception's user-facing message, error code and help link.
 */
namespace Melvivex.Shadow.Domain.Sync.Exceptions
{
    public interface IDisplayableException
    {
        string UserFriendlyErrorMessage { get; }
        string ErrorCode { get; }
        string MelvivexHelpLink { get; }
    }
}
