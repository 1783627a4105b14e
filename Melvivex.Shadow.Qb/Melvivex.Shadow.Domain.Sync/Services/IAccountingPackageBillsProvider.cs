/*
 * Fetches bills within an age limit in days for a list of vendors, or one bill by vendor reference
 * and invoice number.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Sync.Services
{
	public interface IAccountingPackageBillsProvider
	{
		IEnumerable<Bill> GetBills(int maxBillAgeToRetrieveDays, IEnumerable<Vendor> vendors);
        Bill GetBill(string vendorClientReferenceId, string invoiceNumber);
	}
}
