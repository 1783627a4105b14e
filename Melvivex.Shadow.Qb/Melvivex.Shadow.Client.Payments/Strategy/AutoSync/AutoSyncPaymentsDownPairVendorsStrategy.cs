/*
 * Links vendors for automatic payments-down and bills-down syncs, with one implementation serving
 * both controller interfaces. It loads both vendor lists up front and compares them in memory.
 */
using System.Linq;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Bills.Controllers;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Payments.Controllers;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.Client.Payments.Strategy.AutoSync
{
    /// <summary>
    /// Marks Melvivex vendors as Linked when a QuickBooks vendor has the same ClientReferenceId. All
    /// Melvivex vendors are returned, linked or not.
    /// </summary>
    public class AutoSyncPaymentsDownPairVendorsStrategy : IPaymentsDownPairedVendorsController, IBillsDownPairedVendorsController
    {
        private readonly IMelvivexVendorProvider _melvivexVendorProvider;
        private readonly IQuickBooksVendorProvider _quickBooksVendorProvider;

        public AutoSyncPaymentsDownPairVendorsStrategy(IMelvivexVendorProvider melvivexVendorProvider, IQuickBooksVendorProvider quickBooksVendorProvider)
        {
            _melvivexVendorProvider = melvivexVendorProvider;
            _quickBooksVendorProvider = quickBooksVendorProvider;
        }

        public Task<WorkflowResult<Vendor[]>> GetPairedVendorsAsync()
        {
            var melvivexVendors = _melvivexVendorProvider.GetAllVendors().ToArray();
            var quickBooksVendors = _quickBooksVendorProvider.GetAllVendors().ToArray();

            // Each Melvivex vendor is checked against the whole QuickBooks list, so the work grows
            // with the product of the two counts. A vendor with no match keeps whatever LinkStatus
            // it already had rather than being reset. For example, Melvivex vendors A and B with
            // QuickBooks vendor B gives B Linked and leaves A unchanged, and both are returned.
            foreach (var melvivexVendor in melvivexVendors)
            {
                if (quickBooksVendors.Any(x => x.ClientReferenceId == melvivexVendor.ClientReferenceId))
                {
                    melvivexVendor.LinkStatus = LinkStatus.Linked;
                }
            }

            return Task.Run(() => new WorkflowResult<Vendor[]>(WorkflowStatus.Succeeded,
                melvivexVendors.ToArray<Vendor>()));
        }
    }
}
