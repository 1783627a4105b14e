/*
 * Void, parameterless Execute, the same shape as the other manager interfaces here.
 */
namespace Melvivex.Shadow.Core.Shadow.Managers
{
    public interface IVPDbCreateSequenceManager
    {
        void Execute();
    }
}
