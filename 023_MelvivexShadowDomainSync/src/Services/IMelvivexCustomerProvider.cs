using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IMelvivexCustomerProvider : IEntitiesProvider<Customer>
    {
        IEnumerable<Customer> GetAllCustomers();
    }
}
