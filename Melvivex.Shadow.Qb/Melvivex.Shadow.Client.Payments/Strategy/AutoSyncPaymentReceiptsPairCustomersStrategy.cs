/*
 * Marks each passed customer as linked up when the customer provider already holds one with the
 * same ClientReferenceId, then reports the workflow as finished.
 */
using System.Linq;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Payments.Controllers.PaymentReceipts;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Client.Payments.Strategy
{
    public class AutoSyncPaymentReceiptsPairCustomersStrategy : IPaymentReceiptsUpPairCustomersController
    {
        private readonly IMelvivexCustomerProvider _melvivexCustomerProvider;

        public AutoSyncPaymentReceiptsPairCustomersStrategy(IMelvivexCustomerProvider melvivexCustomerProvider)
        {
           _melvivexCustomerProvider = melvivexCustomerProvider; 
        }
        public Task<WorkflowStatus> PairCustomersAsync(Customer[] unlinkedQuickBooksCustomers)
        {
            // A null array fails here, but null elements inside the array are not checked.
            unlinkedQuickBooksCustomers.RequireNotNull("unlinkedQuickBooksCustomers");

            // Read into a list once, so every customer is matched against the same snapshot
            // instead of enumerating the provider again for each one.
            var melvivexCustomers = _melvivexCustomerProvider.GetEntities().ToList();

            foreach (var customer in unlinkedQuickBooksCustomers)
            {
                // Each customer scans the whole list, and customers with no match keep their
                // current LinkStatus.
                if (melvivexCustomers.Any(x => x.ClientReferenceId == customer.ClientReferenceId))
                {
                    customer.LinkStatus = LinkStatus.Up;
                }
            }

            // No asynchronous work happens here, and the result is always Finished.
            return Task.Run(() => WorkflowStatus.Finished);
        }
    }
}
