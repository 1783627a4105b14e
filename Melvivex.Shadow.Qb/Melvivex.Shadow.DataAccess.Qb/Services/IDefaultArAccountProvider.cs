/*
 * Declares returning a customer's default debit AccountRet, searching back daysBackToSearch days.
 */
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public interface IDefaultArAccountProvider
    {
        AccountRet GetDefaultDebitAccount(Customer customer, int daysBackToSearch);
    }
}
