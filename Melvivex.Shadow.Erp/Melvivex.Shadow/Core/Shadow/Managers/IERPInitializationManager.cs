/*
 * Exposes a single void Execute with no arguments and no return value.
 */
namespace Melvivex.Shadow.Core.Shadow.Managers
{
    public interface IERPInitializationManager
    {
        void Execute();
    }
}
