/*
 * Joins the exclusion provider and persister contracts for documents without adding any members.
 */
namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IDocumentExclusionService : IEntityExclusionProvider, IEntityExclusionPersister
    {
    }
}
