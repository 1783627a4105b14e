/*
 * Contract for selecting and adding bill payment checks. Add wraps the stored check in a QbResult
 * so the caller also gets the response status. The inherited MarkAsSent marks a transaction by its
 * id and edit sequence.
 */
using System.Diagnostics.CodeAnalysis;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using BillPaymentCheckAdd = Melvivex.Shadow.Domain.Qb.XmlSchema.BillPaymentCheckAdd;
using BillPaymentCheckRet = Melvivex.Shadow.Domain.Qb.XmlSchema.BillPaymentCheckRet;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public interface IBillPaymentCheckRepository : IMarkAsSentRepository
    {
        QueryResponse<BillPaymentCheckRet> Select(BillPaymentCheckQueryCriteria criteria);

        QbResult<BillPaymentCheckRet> Add(BillPaymentCheckAdd paymentAdd);
    }
}
