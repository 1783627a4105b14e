/*
 * Declares finding a customer's last InvoiceRet within daysBackToSearch days.
 */
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public interface IHistoricalInvoicesProvider
    {
        InvoiceRet GetLastInvoice(Customer customer, int daysBackToSearch);
    }
}
