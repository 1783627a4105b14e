/*
 * Contract for selecting and adding customer credit memos. Add returns the bare CreditMemoRet
 * rather than a QbResult, so no response status comes back with it.
 */
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using CreditMemoAdd = Melvivex.Shadow.Domain.Qb.XmlSchema.CreditMemoAdd;
using CreditMemoRet = Melvivex.Shadow.Domain.Qb.XmlSchema.CreditMemoRet;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public interface ICustomerCreditRepository
    {
        QueryResponse<CreditMemoRet> Select(CustomerCreditQueryCriteria criteria);

        CreditMemoRet Add(CreditMemoAdd customerCreditAdd);
    }
}
