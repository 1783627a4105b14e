/*
 * Lookups for payment accounts, wrapped in a VpResponse that carries status info, plus vendor and
 * customer lists.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Domain.Vp.DataModel;

namespace Melvivex.Shadow.Domain.Vp.Services
{
	public interface ICompanyInfoService
	{
		VpResponse<MelvivexAccountsResponse> ListPaymentAccounts();
		IEnumerable<Vendor> ListVendors();
        IEnumerable<MelvivexCustomer> ListCustomers();
	}
}
