/*
 * Classifies an invoice row by its ReasonInvalid text. FromPoll compares that text with a resource
 * string, and GetCheckBoxReplacementText uses the result to pick one of two resource texts.
 */
using Melvivex.Shadow.Adapter.DynamicsGP.Properties;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.DataInterface;

namespace Melvivex.Shadow.Dynamics.Domain
{
    public static class ErpInvoiceFromVendorExtensionMethods
    {
        public static bool FromPoll(this ErpInvoiceFromVendor invoice)
        {
            invoice.RequireNotNull(nameof(invoice));
            // This is an ordinal, case-sensitive comparison. A null ReasonInvalid throws here
            // instead of returning false.
            return invoice.ReasonInvalid.Equals(Resources.PolledPayableReasonInvalid);
        }

        public static string GetCheckBoxReplacementText(this ErpInvoiceFromVendor invoice)
        {
            invoice.RequireNotNull(nameof(invoice));
            return invoice.FromPoll() ? Resources.MustSyncCheckBoxText : Resources.ImportErrorCheckBoxText;
        }
    }
}
