/*
 * IEntityLinkPersister specialized to Vendor, adding no members of its own.
 */
namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IMelvivexVendorUpLinkingService : IEntityLinkPersister<Vendor>
    {
    }
}
