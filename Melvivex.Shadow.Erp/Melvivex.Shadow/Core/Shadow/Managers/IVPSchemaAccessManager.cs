/*
 * Single void Execute that takes nothing and returns nothing.
 */
namespace Melvivex.Shadow.Core.Shadow.Managers
{
    public interface IVPSchemaAccessManager
    {
        void Execute();
    }
}
