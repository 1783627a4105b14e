/*
 * Single void Execute that takes no arguments and returns no result.
 */
namespace Melvivex.Shadow.Core.Shadow.Managers
{
    public interface IERPSetupLogOnManager
    {
        void Execute();
    }
}
