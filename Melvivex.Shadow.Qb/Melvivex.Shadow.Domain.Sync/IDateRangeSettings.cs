/*
 * Holds day limits on how old each kind of document may be, with SaveAttempt as its one save call.
 */
namespace Melvivex.Shadow.Domain.Sync
{
	public interface IDateRangeSettings
	{
		int MaxInvoiceAgeDays { get; set; }
		int MaxBillAgeDays { get; set; }
		int MaxPaymentAgeDays { get; set; }
		int MaxVendorGlInvoicedDays { get; set; }
		int MaxPaymentCommandAgeDays { get; set; }
		void SaveAttempt();
	}
}
