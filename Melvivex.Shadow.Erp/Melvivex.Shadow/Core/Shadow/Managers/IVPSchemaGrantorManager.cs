/*
 * Parameterless void Execute; IVPSchemaGrantor separately exposes GrantVPSchemaOwnership.
 */
namespace Melvivex.Shadow.Core.Shadow.Managers
{
    public interface IVPSchemaGrantorManager
    {
        void Execute();
    }
}
