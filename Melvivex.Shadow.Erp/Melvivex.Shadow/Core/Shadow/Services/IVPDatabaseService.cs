/*
 * Bundles the IVPDbDetector and schema-owner checks with create, grant and version calls; the
 * single-method creator interfaces match these signatures but are not inherited.
 */
using Melvivex.Shadow.Core.Shadow.Managers;

namespace Melvivex.Shadow.Core.Shadow.Services
{
    public interface IVPDatabaseService : IVPDbDetector, IVPSchemaOwnerValidator
    {
        void CreateSchema();

        void CreateRole();

        void CreateDatabaseObjects();

        void GrantVPSchemaOwnership();

        int GetCurrentSchemaVersion();
    }
}
