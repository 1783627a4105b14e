/*
 * Contract for reading, adding and changing accounts through the XmlSchema request and return
 * types. Find returns a QueryResponse that carries the status, while Add and Modify hand back the
 * bare AccountRet.
 */
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using AccountRet = Melvivex.Shadow.Domain.Qb.XmlSchema.AccountRet;
using AccountAdd = Melvivex.Shadow.Domain.Qb.XmlSchema.AccountAdd;
using AccountMod = Melvivex.Shadow.Domain.Qb.XmlSchema.AccountMod;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public interface IAccountRepository
    {
        QueryResponse<AccountRet> Find(AccountQueryCriteria criteria);

        AccountRet Add(AccountAdd account);
        
        AccountRet Modify(AccountMod account);
    }
}
