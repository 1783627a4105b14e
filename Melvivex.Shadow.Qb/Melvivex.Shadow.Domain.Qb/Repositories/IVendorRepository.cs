/*
 * Contract for looking up and creating vendors. Find shares CompanyQueryCriteria with customers,
 * and Add returns the stored vendor.
 */
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using VendorAdd = Melvivex.Shadow.Domain.Qb.XmlSchema.VendorAdd;
using VendorRet = Melvivex.Shadow.Domain.Qb.XmlSchema.VendorRet;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public interface IVendorRepository
    {
        QueryResponse<VendorRet> Find(CompanyQueryCriteria criteria);

        VendorRet Add(VendorAdd vendorAdd);
    }
}
