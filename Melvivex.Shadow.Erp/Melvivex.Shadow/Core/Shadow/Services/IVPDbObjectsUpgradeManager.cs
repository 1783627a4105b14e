/*
 * Interface in the services namespace with the parameterless void Execute shape used by the
 * manager interfaces.
 */
namespace Melvivex.Shadow.Core.Shadow.Services
{
    public interface IVPDbObjectsUpgradeManager
    {
        void Execute();
    }
}
