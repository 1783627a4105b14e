/*
 * Extends the vendor link persister with a call that pairs two vendors; the attribute silences a
 * code-analysis casing warning.
 */
using System.Diagnostics.CodeAnalysis;

namespace Melvivex.Shadow.Domain.Sync.Services
{
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", 
        MessageId = "DownLinking")]
    public interface IMelvivexVendorDownLinkingService : IEntityLinkPersister<Vendor>
    {
        void LinkVendor(Vendor melvivexVendor, Vendor packageVendor);
    }
}
