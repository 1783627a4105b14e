/*
 * Declares one parameterless operation that updates the names of discount accounts.
 */
namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public interface IDefaultDiscountAccountUpdater
    {
        void UpdateDiscountAccountNames();
    }
}
