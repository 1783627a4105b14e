/*
 * True when an export request is non-null and at least one of its four input collections is
 * non-null, even if that collection is empty.
 */
using Melvivex.Shadow.Dynamics.Contracts;

namespace Melvivex.Shadow.Dynamics.Extensions
{
    public static class RequestExportExtensions
    {
        public static bool HasInput(this requestExport request)
        {
            return request != null && (request.invoicesFromVendors != null || request.paymentsFromCustomers != null || request.vendorPayments != null || request.melvivexExpressRequests != null);
        }
    }
}
