/*
 * Returns which of a vendor's invoice numbers already exist as bills.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Sync.Services
{
	public interface IBillExistsService
	{
        IEnumerable<string> GetExistingBills(Vendor vendor, IEnumerable<string> invoiceNumbers);
    }
}
