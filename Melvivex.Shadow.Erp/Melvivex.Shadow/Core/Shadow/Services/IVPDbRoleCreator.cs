/*
 * Matches the signature of IVPDatabaseService.CreateRole, though neither interface inherits the
 * other.
 */
namespace Melvivex.Shadow.Core.Shadow.Services
{
    public interface IVPDbRoleCreator
    {
        void CreateRole();
    }
}
