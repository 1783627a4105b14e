/*
 * Another PayableInvoice subtype with no members of its own beyond the empty constructor.
 */
namespace Melvivex.Shadow.Edge.DataAccess
{
    public class NewPayableInvoice : PayableInvoice
    {
        public NewPayableInvoice()
        {
        }
    }
}
