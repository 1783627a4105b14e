/*
 * Tells callers whether a vendor invoice in an export response has status New, by one comparison
 * against the generated enum.
 */
using Melvivex.Shadow.Edge.Xml;

namespace Melvivex.Shadow.Edge.Extensions
{
    public static class ResponseExportResultsExtensions
    {
        public static bool InvoiceIsNew(this responseExportResultsInvoicesFromVendorV2sInvoiceFromVendorV2 response)
        {
            return response.status == responseExportResultsInvoicesFromVendorV2sInvoiceFromVendorV2Status.New;
        }
    }
}
