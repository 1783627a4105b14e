/*
 * Contract for selecting and adding checks, filtered by CheckPaymentCheckQueryCriteria. It
 * inherits MarkAsSent, and Add returns a QbResult carrying the response status.
 */
using System.Diagnostics.CodeAnalysis;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using CheckAdd = Melvivex.Shadow.Domain.Qb.XmlSchema.CheckAdd;
using CheckRet = Melvivex.Shadow.Domain.Qb.XmlSchema.CheckRet;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public interface ICheckRepository : IMarkAsSentRepository
    {
        QueryResponse<CheckRet> Select(CheckPaymentCheckQueryCriteria criteria);

        QbResult<CheckRet> Add(CheckAdd checkAdd);
    }
}
