/*
 * Pairs a company's database name with its GP company name.
 */
namespace Melvivex.Shadow.Dynamics
{
	public class GpSettingsCompany
	{
		public string CompanyDbName { get; set; }
		public string GpCompanyName { get; set; }
	}
}
