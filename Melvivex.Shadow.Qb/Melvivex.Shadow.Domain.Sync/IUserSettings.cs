/*
 * Per-user settings: device identity and token, recent users, document age limits in days, query
 * chunk size, deduplication padding and a hide-excluded option, with Save and SaveAttempt. The
 * age-limit members and SaveAttempt match IDateRangeSettings by name and type.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Sync
{
	public interface IUserSettings 
	{
	    Dictionary<string, object> AccountingPackageConfig { get; set; }
		string DeviceId { get; set; }
		int RecentUserCount { get; set; }
		/// <summary>
		/// RecentUserCount is a separate member, so this interface does nothing to keep it equal to
		/// the array's length.
		/// </summary>
		string[] RecentUsers { get; set; }
		int MaxInvoiceAgeDays { get; set; }
		int MaxBillAgeDays { get; set; }
		int MaxPaymentAgeDays { get; set; }
		int MaxPaymentCommandAgeDays { get; set; }
		int MaxVendorGlInvoicedDays { get; set; }
	    int QuickBooksQueryChunkSize { get; set; }
	    int DeduplicationPaddingDays { get; set; }
	    bool HideExcludedItems { get; set; }
		string DeviceToken { get; set; }
	    void Save();
        void SaveAttempt();
	}
}
