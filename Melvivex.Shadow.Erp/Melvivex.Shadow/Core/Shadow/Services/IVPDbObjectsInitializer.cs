/*
 * One void, parameterless call; IVPDbObjectsInitializerManager has the same shape under the name
 * Execute.
 */
namespace Melvivex.Shadow.Core.Shadow.Services
{
    public interface IVPDbObjectsInitializer
    {
        void InitializeDatabaseObjects();
    }
}
