/*
 * Three admin-credential outcomes; HasAccess is 0 and so is the enum's default.
 */
namespace Melvivex.Shadow.Core.Shadow.Services
{
    public enum AdminCredentialsValidationResult
    {
        HasAccess,
        NotDbOwner,
        InvalidUserOrPassword
    }

    /// <summary>
    /// HasDboAccess yields the three-way enum, not a bool, so callers compare it against HasAccess.
    /// </summary>
    public interface IDboAccessValidator
    {
        AdminCredentialsValidationResult HasDboAccess { get; }
    }
}
