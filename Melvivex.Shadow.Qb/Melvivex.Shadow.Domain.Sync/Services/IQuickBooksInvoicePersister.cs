/*
 * Declares persisting an invoice within a day window and returning an invoice.
 */
namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IQuickBooksInvoicePersister
    {
        Invoice PersistInvoice(Invoice invoice, int daysBackToSearch);
    }
}
