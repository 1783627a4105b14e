/*
 * Looks up the general-ledger account that a vendor's latest recent bill was posted to, so that it
 * can be used again. An account is returned only when the bill's expense lines reduce to one
 * distinct account reference. That account must also be active and of an asset, expense or
 * cost-of-goods-sold type. In every other case the method returns null.
 */
using System.Linq;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class HistoricalGlAccountProvider : IHistoricalGlAccountProvider
    {
        private readonly IQbDataContext _dataContext;
        private readonly IHistoricalBillsProvider _historicalBillsProvider;

        public HistoricalGlAccountProvider(IQbDataContext dataContext, IHistoricalBillsProvider historicalBillsProvider)
        {
            _dataContext = dataContext;
            _historicalBillsProvider = historicalBillsProvider;
        }

        public AccountRet GetAccount(Vendor vendor, int maxVendorGlInvoicedDays)
        {
            vendor.RequireNotNull("vendor");
            var lastBill = _historicalBillsProvider.GetLastBill(vendor, maxVendorGlInvoicedDays);
            if (lastBill == null)
                return  null;

            // Item lines are not considered, so a bill that has only item lines gives null.
            if (lastBill.ExpenseLineRet == null || !lastBill.ExpenseLineRet.Any())
                return null;
            var accounts = lastBill.ExpenseLineRet.Select(l => l.AccountRef).Distinct().ToArray();
            // When the lines are split across accounts, for example one to Rent and one to
            // Utilities, two distinct references remain and the method returns null.
            if (accounts.Count() != 1)
                return null;
            var result = _dataContext.Accounts.Find(new AccountQueryCriteria
            {
                AccountName = accounts.Single().FullName
            });
            // The search is by name alone, so the active and type checks pick the first usable
            // match; when nothing matches, the result is null.
            return result.FirstOrDefault(a => a != null
                                              && a.IsActive
                                              && new[]
                                              {
                                                  AccountType.FixedAsset,
                                                  AccountType.OtherAsset,
                                                  AccountType.OtherCurrentAsset,
                                                  AccountType.Expense,
                                                  AccountType.OtherExpense,
                                                  AccountType.CostOfGoodsSold
                                              }.Contains(a.AccountType));
        }
    }
}
