/*
 * Both counts come back through out parameters, with one call for vendors and one for customers.
 */
namespace Melvivex.Shadow.Core.Shadow.Services
{
    public interface IErpEmailDensityService
    {
        void GetVendorEmailDensity(out int totalEmails, out int totalEligible);

        void GetCustomerEmailDensity(out int totalEmails, out int totalEligible);
    }
}
