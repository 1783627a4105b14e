/*
 * Declares access to a current-user root key through the IRegistryKey abstraction.
 */
namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public interface IRegistry
    {
        IRegistryKey CurrentUser { get; }
    }
}
