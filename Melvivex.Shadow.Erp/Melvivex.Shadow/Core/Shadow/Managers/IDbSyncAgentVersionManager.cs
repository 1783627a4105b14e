/*
 * One parameterless Execute that returns nothing, so results surface only through side effects or
 * exceptions.
 */
namespace Melvivex.Shadow.Core.Shadow.Managers
{
    public interface IDbSyncAgentVersionManager
    {
        void Execute();
    }
}
