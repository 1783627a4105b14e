/*
 * Pairs local customers with QuickBooks customers by ClientReferenceId for the payment-receipt
 * download, in the same way the bank-account pairing works. The returned array holds the same
 * customer objects whose LinkStatus was set here.
 */
using System.Linq;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Payments.Controllers.PaymentReceipts;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.Client.Payments.Strategy
{
    public class AutoSyncPaymentReceiptDownPairCustomersStrategy : IPaymentReceiptsDownPairedCustomersController
    {
        private readonly IMelvivexCustomerProvider _melvivexCustomerProvider;
        private readonly IQuickBooksCustomerProvider _quickBooksCustomerProvider;

        public AutoSyncPaymentReceiptDownPairCustomersStrategy(IMelvivexCustomerProvider melvivexCustomerProvider, IQuickBooksCustomerProvider quickBooksCustomerProvider)
        {
            _melvivexCustomerProvider = melvivexCustomerProvider;
            _quickBooksCustomerProvider = quickBooksCustomerProvider;
        }

        public Task<WorkflowResult<Customer[]>> GetPairedCustomersAsync()
        {
            // Both lists are turned into arrays here. The QuickBooks list can then be scanned once
            // per local customer without querying the provider again. The returned array also
            // holds exactly the objects changed in the loop.
            var melvivexCustomers = _melvivexCustomerProvider.GetEntities().ToArray();
            var quickBooksCustomers = _quickBooksCustomerProvider.GetEntities().ToArray();

            // Here the local customers are marked Linked when any QuickBooks customer shares their
            // ClientReferenceId. Unmatched ones keep their status. Each check scans the full QuickBooks
            // list.
            foreach (var melvivexCustomer in melvivexCustomers)
            {
                if (quickBooksCustomers.Any(x => x.ClientReferenceId == melvivexCustomer.ClientReferenceId))
                {
                    melvivexCustomer.LinkStatus = LinkStatus.Linked;
                }
            }

            // Task.Run only wraps a result that is already computed. The status is always Passed,
            // even when no customer matched.
            return Task.Run(() => new WorkflowResult<Customer[]>(WorkflowStatus.Passed, melvivexCustomers));
        }
    }
}
