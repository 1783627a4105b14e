/*
 * Declares bill retrieval with and without an age limit in days, plus a void detail call that acts
 * on the bill passed in.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IMelvivexBillProvider
    {        
        void GetBillDetails(Bill bill);
        IEnumerable<Bill> GetBills(int maxBillAgeToRetrieveDays);
        IEnumerable<Bill> GetBills();
    }
}
