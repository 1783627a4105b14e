/*
 * Synchronous contract that returns a sequence of Bill with no arguments.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Bills.Providers
{
    public interface IAccountingPackageOpenBillsProvider
    {
        IEnumerable<Bill> GetOpenUnpaidBills();
    }
}
