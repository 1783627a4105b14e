/*
 * Single void Execute taking no parameters.
 */
namespace Melvivex.Shadow.Core.Shadow.Managers
{
    public interface IVPDbManager
    {
        void Execute();
    }
}
