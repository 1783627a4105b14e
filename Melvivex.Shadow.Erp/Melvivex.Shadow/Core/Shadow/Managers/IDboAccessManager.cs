/*
 * Parameterless void Execute; callers learn the outcome only from state changes or exceptions.
 */
namespace Melvivex.Shadow.Core.Shadow.Managers
{
    public interface IDboAccessManager
    {
        void Execute();
    }
}
