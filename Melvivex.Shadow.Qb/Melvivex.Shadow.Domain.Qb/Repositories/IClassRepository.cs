/*
 * Read-only contract: classes can only be selected, and they come back together with the response
 * status.
 */
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using ClassRet = Melvivex.Shadow.Domain.Qb.XmlSchema.ClassRet;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public interface IClassRepository
    {
        QueryResponse<ClassRet> Select(ClassQueryCriteria criteria);
    }
}
