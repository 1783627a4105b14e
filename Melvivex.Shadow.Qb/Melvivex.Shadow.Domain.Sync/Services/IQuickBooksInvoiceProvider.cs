/*
 * Declares a single-invoice lookup by customer and number, and a header query over customers
 * within a day window.
 */
namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IQuickBooksInvoiceProvider
    {
        Invoice GetInvoiceOrDefault(Customer customer, string invoiceNumber);
        Invoice[] GetInvoiceHeaders(int daysBackToSearch, Customer[] customers);
    }
}
