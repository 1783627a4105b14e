using Melvivex.Shadow.Adapter.GP.ViewModels;

namespace Melvivex.Shadow.Dynamics.Messages
{
    /// <summary>
    /// Sent when the user opens the PDF of an invoice from a vendor.
    /// </summary>
    public class InboundOpenPayablePdfViewed
    {
        public InboundOpenPayablePdfViewed(ImportInvoiceViewModel invoice)
        {
            Invoice = invoice;
        }

        public ImportInvoiceViewModel Invoice { get; private set; }
    }

    /// <summary>
    /// Sent when the user removes an invoice from a vendor from the import list.
    /// </summary>
    public class InboundOpenPayableRemoved
    {
        public InboundOpenPayableRemoved(ImportInvoiceViewModel invoice)
        {
            Invoice = invoice;
        }

        public ImportInvoiceViewModel Invoice { get; private set; }
    }
}
