/*
 * Declares vendor credit queries, typed as Bill: by list IDs, by age in days, or a single credit
 * by reference and invoice number.
 */
namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IQuickBooksVendorCreditProvider
    {
        Bill[] GetVendorCredits(string[] listIds);
        Bill[] GetUnappliedVendorCredits(int maxBillAgeToRetrieveDays);
        Bill GetVendorCredit(string vendorClientReferenceId, string invoiceNumber);
    }
}
