/*
 * IEntitiesProvider specialized to Customer, adding no members of its own.
 */
namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IMelvivexCustomerProvider : IEntitiesProvider<Customer>
    {
    }
}
