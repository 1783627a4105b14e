/*
 * Returns standard and date-driven terms together in a single TermsResult.
 */
namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public interface ITermsRepository
    {
        QbResult<TermsResult> Select(TermsQueryCriteria criteria);
    }
}
