/*
 * Same signature as IVPDatabaseService.GrantVPSchemaOwnership, which does not inherit this
 * interface.
 */
namespace Melvivex.Shadow.Core.Shadow.Services
{
    public interface IVPSchemaGrantor
    {
        void GrantVPSchemaOwnership();
    }
}
