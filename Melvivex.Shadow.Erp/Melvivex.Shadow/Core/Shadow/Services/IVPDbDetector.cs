/*
 * Two parameterless yes-or-no checks, both inherited by IVPDatabaseService.
 */
namespace Melvivex.Shadow.Core.Shadow.Services
{
    public interface IVPDbDetector
    {
        bool IsVPSchemaInstalled();

        bool IsVpRoleInstalled();
    }
}
