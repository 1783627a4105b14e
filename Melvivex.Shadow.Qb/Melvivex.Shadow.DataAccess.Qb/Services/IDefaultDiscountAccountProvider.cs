/*
 * Declares separate lookups for the default discount income and discount expense account
 * references.
 */
using Melvivex.Shadow.Domain.Qb.XmlSchema;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public interface IDefaultDiscountAccountProvider
    {
        DiscountAccountRef GetDefaultDiscountIncomeAccount();

        DiscountAccountRef GetDefaultDiscountExpenseAccount();
    }
}
