/*
 * Adapts the up-linking interface to the down-linking service. LinkEntity does no work of its own
 * and forwards both vendors to LinkVendor in swapped order.
 */
using System.Diagnostics.CodeAnalysis;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.DataAccess.Vp.Services
{
    public class VendorUpLinkingService : IMelvivexVendorUpLinkingService
    {
        private readonly IMelvivexVendorDownLinkingService _downLinkingService;

        [SuppressMessage("Microsoft.Naming", 
            "CA1702:CompoundWordsShouldBeCasedCorrectly", 
            MessageId = "downLinking")]
        public VendorUpLinkingService(IMelvivexVendorDownLinkingService downLinkingService)
        {
            _downLinkingService = downLinkingService;
        }

        /// <summary>
        /// The assigned vendor is passed first and the unlinked vendor second, and neither is
        /// checked for null here.
        /// </summary>
        public void LinkEntity(Vendor unlinkedEntity, Vendor assignedEntity)
        {
            // Melvivex linking expects different ordering for arguments than package linking
            _downLinkingService.LinkVendor(assignedEntity, unlinkedEntity);
        }
    }
}
