/*
 * Takes a Vendor array and a Bill sequence, returning a WorkflowResult that wraps
 * ReceiveBillResult items.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Bills.Controllers
{
    public interface IPullBillsDownController
    {
        WorkflowResult<IEnumerable<ReceiveBillResult>> ReceiveBills(Vendor[] vendors, IEnumerable<Bill> bills);
    }
}
