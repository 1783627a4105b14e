/*
 * Lists vendors from the company info service, maps them to sync-domain vendors with AutoMapper,
 * and marks as linked those that carry both a ClientReferenceId and an Id. Vendors missing either
 * keep whatever link status the mapping gave them. GetEntities returns the same result as
 * GetAllVendors.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Vp.Services;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Vp.Services
{
    public class MelvivexVendorProvider : IMelvivexVendorProvider
    {
        private readonly ICompanyInfoService _companyInfoService;

        public MelvivexVendorProvider(ICompanyInfoService companyInfoService)
        {
            companyInfoService.RequireNotNull("companyInfoService");

            _companyInfoService = companyInfoService;
        }

        public IEnumerable<Vendor> GetAllVendors()
        {
            var results = Mapper.Map<IEnumerable<Vendor>>(_companyInfoService.ListVendors());
            foreach (var vendor in results.Where(vendor => vendor.ClientReferenceId != null && vendor.Id != null))
            {
                vendor.LinkStatus = LinkStatus.Linked;
            }

            return results;
        }

        public IEnumerable<Vendor> GetEntities()
        {
            return GetAllVendors();
        }
    }
}
