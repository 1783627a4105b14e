/*
 * Single void Execute without arguments, returning no value that reports success.
 */
namespace Melvivex.Shadow.Core.Shadow.Managers
{
    public interface IVPDbElevatedCreatorManager
    {
        void Execute();
    }
}
