/*
 * Declares two bill queries: one bounded by a maximum age in days, one selecting bills by list
 * IDs.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IQuickBooksOpenBillsProvider
    {
        IEnumerable<Bill> GetOpenUnpaidBills(int maxBillAgeToRetrieveDays);
        IEnumerable<Bill> GetBills(string[] listIds);
    }
}
