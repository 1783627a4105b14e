/*
 * One argument-free Execute with a void result.
 */
namespace Melvivex.Shadow.Core.Shadow.Managers
{
    public interface IERPStartupManager
    {
        void Execute();
    }
}
