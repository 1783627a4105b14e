/*
 * Read-only contract for unit of measure sets, filtered by UnitOfMeasureQueryCriteria and returned
 * with the response status.
 */
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using UnitOfMeasureSetRet = Melvivex.Shadow.Domain.Qb.XmlSchema.UnitOfMeasureSetRet;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public interface IUnitOfMeasureRepository
    {
        QueryResponse<UnitOfMeasureSetRet> Select(UnitOfMeasureQueryCriteria criteria);
    }
}
