/*
 * Customer provider built on IPackageEntitiesProvider, with no members of its own.
 */
namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IQuickBooksCustomerProvider : IPackageEntitiesProvider<Customer>
    {
    }
}
