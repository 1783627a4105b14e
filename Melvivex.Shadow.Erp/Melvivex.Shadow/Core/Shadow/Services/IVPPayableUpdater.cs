/*
 * Takes the vendor, payable and ERP payable ids, all as strings, and returns nothing.
 */
namespace Melvivex.Shadow.Core.Shadow.Services
{
    public interface IVPPayableUpdater
    {
        void UpdatePayableErpId(string vendorId, string payableId, string erpPayableId);
    }
}
