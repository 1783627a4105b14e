/*
 * Declares a credit memo lookup by customer and document number, returning an Invoice.
 */
namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IQuickBooksCreditMemoProvider
    {
        Invoice GetCreditMemo(Customer customer, string documentNumber);
    }
}
