/*
 * Synchronous contract mapping a Bill array to a sequence of PushBillResult.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Bills.Controllers
{
    public interface IPushBillsUpController
    {
        IEnumerable<PushBillResult> PushBills(Bill[] bills);
    }
}
