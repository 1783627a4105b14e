/*
 * A second IEntityLinkPersister for Customer, kept separate by type alone.
 */
namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IMelvivexCustomerUpLinkingService : IEntityLinkPersister<Customer>
    {
    }
}
