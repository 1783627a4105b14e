/*
 * Marks customers and vendors as sync-excluded by checking each one's client reference against the
 * stored exclusion list for its kind. Every non-null item has its flag set to true or false, so
 * earlier flags are overwritten, while null items are skipped.
 */
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using System.Collections.Generic;
using System.Linq;

namespace Melvivex.Shadow.DataAccess.Vp.Services
{
    public class TradingPartnerExclusionService : ITradingPartnerExclusionService
    {
        private readonly ICustomerExclusionService _customerExclusionService;
        private readonly IVendorExclusionService _vendorExclusionService;

        public TradingPartnerExclusionService(ICustomerExclusionService customerExclusionService, IVendorExclusionService vendorExclusionService)
        {
            _customerExclusionService = customerExclusionService;
            _vendorExclusionService = vendorExclusionService;
        }

        public void SetIsExcluded(IEnumerable<Customer> customers)
        {
            var excludedCustomers = _customerExclusionService.GetExcludedEntities();
            // The exclusion list is read once per call, and Contains scans it linearly for each
            // item.
            customers.Where(c => c != null)
                     .ForEach(c => c.IsSyncExcluded = excludedCustomers.Contains(c.ClientReferenceId));
        }

        public void SetIsExcluded(IEnumerable<Vendor> vendors)
        {
            var excludedVendors = _vendorExclusionService.GetExcludedEntities();
            vendors.Where(c => c != null)
                   .ForEach(c => c.IsSyncExcluded = excludedVendors.Contains(c.ClientReferenceId));
        }
    }
}
