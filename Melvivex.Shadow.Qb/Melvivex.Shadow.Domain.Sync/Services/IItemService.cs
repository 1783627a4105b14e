/*
 * Declares one query that returns package items as an array, for implementations to supply.
 */
namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IItemService
    {
        PackageItem[] GetAllActiveItems();
    }
}
