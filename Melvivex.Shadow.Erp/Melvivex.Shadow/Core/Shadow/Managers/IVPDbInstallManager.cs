/*
 * Exposes only a parameterless, void Execute.
 */
namespace Melvivex.Shadow.Core.Shadow.Managers
{
    public interface IVPDbInstallManager
    {
        void Execute();
    }
}
