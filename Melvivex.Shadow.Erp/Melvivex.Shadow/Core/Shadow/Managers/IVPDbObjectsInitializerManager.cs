/*
 * Void Execute with no arguments; IVPDbObjectsInitializer offers a similar parameterless void
 * call.
 */
namespace Melvivex.Shadow.Core.Shadow.Managers
{
    public interface IVPDbObjectsInitializerManager
    {
        void Execute();
    }
}
