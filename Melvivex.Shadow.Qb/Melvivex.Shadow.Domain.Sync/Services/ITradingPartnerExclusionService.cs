/*
 * Declares one void call overloaded for customer and vendor sequences, with the overload chosen by
 * argument type at compile time.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface ITradingPartnerExclusionService
    {
        void SetIsExcluded(IEnumerable<Customer> customers);
        void SetIsExcluded(IEnumerable<Vendor> vendors);
    }
}
