/*
 * Joins the exclusion provider and persister contracts for customers without adding any members.
 */
namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface ICustomerExclusionService : IEntityExclusionProvider, IEntityExclusionPersister
    {
    }
}
