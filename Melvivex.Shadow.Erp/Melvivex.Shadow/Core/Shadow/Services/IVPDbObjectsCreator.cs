/*
 * Same signature as IVPDatabaseService.CreateDatabaseObjects, which does not inherit this
 * interface.
 */
namespace Melvivex.Shadow.Core.Shadow.Services
{
    public interface IVPDbObjectsCreator
    {
        void CreateDatabaseObjects();
    }
}
