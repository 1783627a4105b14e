/*
 * Joins the exclusion provider and persister contracts for vendors without adding any members.
 */
namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IVendorExclusionService : IEntityExclusionProvider, IEntityExclusionPersister
    {
    }
}
