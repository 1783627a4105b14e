/*
 * Subtypes PayableInvoice without adding members, so it carries only the inherited state.
 */
namespace Melvivex.Shadow.Edge.DataAccess
{
    public class ExportPayableInvoiceUpdate : PayableInvoice
    {
        public ExportPayableInvoiceUpdate()
        {
        }
    }
}
