/*
 * Links a Melvivex vendor to a package vendor through the meta service, then mirrors the link on
 * both objects. LinkEntity is the generic entry point and passes straight to LinkVendor, with the
 * unlinked entity as the Melvivex side.
 */
using AutoMapper;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Vp.DataModel;
using Melvivex.Shadow.Domain.Vp.Services;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using Vendor = Melvivex.Shadow.Domain.Sync.Vendor;

namespace Melvivex.Shadow.DataAccess.Vp.Services
{
    public class VendorLinkingService : IMelvivexVendorDownLinkingService
    {
        readonly IMetaService _metaService;

        public VendorLinkingService(IMetaService metaService)
        {
            metaService.RequireNotNull("metaService");
            _metaService = metaService;
        }

        public void LinkVendor(Vendor melvivexVendor, Vendor packageVendor)
        {
            packageVendor.RequireNotNull("packageVendor");
            melvivexVendor.RequireNotNull("melvivexVendor");
            // The Melvivex vendor must already have an Id, because that id is what the link is
            // keyed on.
            melvivexVendor.Id.EnsureNotNull("melvivexVendor.Id");

            _metaService.LinkVendor(melvivexVendor.Id.Value, packageVendor.ClientReferenceId);

            // Both objects are updated only after the service call returns, so a throwing call
            // leaves them as they were. The package vendor takes the Melvivex id, and the Melvivex
            // vendor takes the package's client reference id.
            packageVendor.Id = melvivexVendor.Id.Value;
            melvivexVendor.ClientReferenceId = packageVendor.ClientReferenceId;
        }

        public void LinkEntity(Vendor unlinkedEntity, Vendor assignedEntity)
        {
            assignedEntity.RequireNotNull("assignedEntity");
            unlinkedEntity.RequireNotNull("unlinkedEntity");
            unlinkedEntity.Id.EnsureNotNull("melvivexVendor.Id");

            LinkVendor(unlinkedEntity, assignedEntity);
        }
    }
}
