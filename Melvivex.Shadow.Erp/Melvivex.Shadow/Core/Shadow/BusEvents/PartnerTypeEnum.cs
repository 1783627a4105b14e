/*
 * Two partner kinds with implicit values: Vendor is 0, Customer is 1.
 */
namespace Melvivex.Shadow.Core.Shadow.BusEvents
{
    public enum PartnerTypeEnum
    {
        Vendor,
        Customer
    }
}
