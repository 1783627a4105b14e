/*
 * One void Execute without parameters or a result.
 */
namespace Melvivex.Shadow.Core.Shadow.Managers
{
    public interface IVPDbCreatorManager
    {
        void Execute();
    }
}
