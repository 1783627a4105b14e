/*
 * One parameterless yes-or-no check, which IVPDatabaseService inherits.
 */
namespace Melvivex.Shadow.Core.Shadow.Managers
{
    public interface IVPSchemaOwnerValidator
    {
        bool IsERPUserVPSchemaOwner();
    }
}
