/*
 * Declares a header query bounded by age in days and a detail lookup by invoice IDs.
 */
namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IOpenInvoiceProvider
    {
        Invoice[] GetOpenOrVoidedInvoiceHeaders(int maxInvoiceAgeDays);
        Invoice[] GetInvoiceDetails(string[] invoiceIds);
    }
}
