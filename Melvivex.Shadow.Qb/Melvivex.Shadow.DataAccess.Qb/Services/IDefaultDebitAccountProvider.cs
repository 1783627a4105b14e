/*
 * Declares reading one AccountRet, plus a separate call that keeps that account active.
 */
using Melvivex.Shadow.Domain.Qb.XmlSchema;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public interface IDefaultDebitAccountProvider
    {
        AccountRet GetAccount();

        void EnsureAccountIsActive();
    }
}
