/*
 * Contract for selecting and adding vendor credits. Add returns the bare VendorCreditRet, so
 * unlike bills, no response status comes back with it.
 */
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using VendorCreditAdd = Melvivex.Shadow.Domain.Qb.XmlSchema.VendorCreditAdd;
using VendorCreditRet = Melvivex.Shadow.Domain.Qb.XmlSchema.VendorCreditRet;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public interface IVendorCreditRepository
    {
        QueryResponse<VendorCreditRet> Select(VendorCreditQueryCriteria criteria);

        VendorCreditRet Add(VendorCreditAdd vendorCreditAdd);
    }
}
