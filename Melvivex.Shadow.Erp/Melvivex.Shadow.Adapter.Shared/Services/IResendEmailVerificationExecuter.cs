/*
 * Contract for resending email verification for an encrypted user id string.
 */
namespace Melvivex.Shadow.Adapter.Shared.Services
{
    public interface IResendEmailVerificationExecuter
    {
        void Execute(string encryptedUserId);
    }
}
