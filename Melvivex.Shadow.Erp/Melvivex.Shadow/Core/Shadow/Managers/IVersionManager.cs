/*
 * Single parameterless, void Execute.
 */
namespace Melvivex.Shadow.Core.Shadow.Managers
{
    public interface IVersionManager
    {
        void Execute();
    }
}
