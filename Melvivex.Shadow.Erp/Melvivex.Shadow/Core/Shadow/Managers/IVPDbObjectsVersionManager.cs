/*
 * One parameterless void Execute, like IVPDbObjectsUpgradeManager in the services namespace.
 */
namespace Melvivex.Shadow.Core.Shadow.Managers
{
    public interface IVPDbObjectsVersionManager
    {
        void Execute();
    }
}
