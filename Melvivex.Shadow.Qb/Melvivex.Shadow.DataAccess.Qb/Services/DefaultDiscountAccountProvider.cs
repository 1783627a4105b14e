/*
 * Finds or provisions the two early-pay discount accounts, one income and one expense, by fixed
 * name. Each lookup first asks the updater to update discount account names and then queries by
 * name. It returns an active match, or else reactivates an inactive match, or else creates the
 * account with a number taken from resources. The income path takes the first match in each state,
 * while the expense path allows at most one and turns duplicates into
 * QuickBooksMultipleAccountQueryException. Creation failures are logged and rethrown.
 */
using System;
using System.Linq;
using Melvivex.Shadow.Domain.Qb;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class DefaultDiscountAccountProvider : IDefaultDiscountAccountProvider
    {
        /// <summary>
        /// Each name is both the query key and the name given to a created account, so changing it
        /// changes which existing account is found and may lead to a new one being created.
        /// </summary>
        private const string IncomeAccountName = "VP Early Pay Discount Income";
        private const string ExpenseAccountName = "VP Early Pay Discount Expense";
        private readonly IAccountRepository _accountRepository;
        private readonly IDefaultDiscountAccountUpdater _defaultDiscountAccountUpdater;
        private readonly log4net.ILog _log;

        public DefaultDiscountAccountProvider(IAccountRepository accountRepository, ILogManager logManager, IDefaultDiscountAccountUpdater defaultDiscountAccountUpdater)
        {
            logManager.RequireNotNull("logManager");
            _accountRepository = accountRepository;
            _defaultDiscountAccountUpdater = defaultDiscountAccountUpdater;
            _log = logManager.GetLogger(GetType());
        }

        public DiscountAccountRef GetDefaultDiscountIncomeAccount()
        {
            // Runs before the query so that the name lookup below sees any names the updater
            // changed.
            _defaultDiscountAccountUpdater.UpdateDiscountAccountNames();

            var accounts = _accountRepository.Find(new AccountQueryCriteria { AccountName = IncomeAccountName });
            // Unlike the expense lookup, duplicates are tolerated here: the first active match
            // wins, otherwise the first inactive match is reactivated rather than a duplicate
            // being added.
            var activeAccount = accounts.FirstOrDefault(a => a.IsActive);
            if (activeAccount != null)
                return new DiscountAccountRef { FullName = activeAccount.FullName, ListId = activeAccount.ListId };

            var inactiveAccount = accounts.FirstOrDefault(a => !a.IsActive);
            if (inactiveAccount != null)
            {
                // Reactivation sends the account's current EditSequence, which QuickBooks requires
                // on a modify request and checks against the stored record; IsActive is sent as
                // the string "true".
                _accountRepository.Modify(new AccountMod { ListID = inactiveAccount.ListId, IsActive = "true", EditSequence = inactiveAccount.EditSequence });
                return new DiscountAccountRef { FullName = inactiveAccount.FullName, ListId = inactiveAccount.ListId };
            }

            return CreateDefaultDiscountIncomeAccount();
        }

        public DiscountAccountRef GetDefaultDiscountExpenseAccount()
        {
            try
            {
                _defaultDiscountAccountUpdater.UpdateDiscountAccountNames();

                var accounts = _accountRepository.Find(new AccountQueryCriteria { AccountName = ExpenseAccountName });
                // SingleOrDefault returns null for zero active matches and throws
                // InvalidOperationException for two or more; for example, two active accounts with
                // the expense name end in the catch below.
                var activeAccount = accounts.SingleOrDefault(a => a.IsActive);
                if (activeAccount != null)
                    return new DiscountAccountRef { FullName = activeAccount.FullName, ListId = activeAccount.ListId };

                // One active plus one inactive account never reaches here, because the active one
                // returns first; two inactive accounts with no active one throw.
                var inactiveAccount = accounts.SingleOrDefault(a => !a.IsActive);
                if (inactiveAccount == null)
                    return CreateDefaultDiscountExpenseAccount();

                _accountRepository.Modify(new AccountMod { ListID = inactiveAccount.ListId, IsActive = "true", EditSequence = inactiveAccount.EditSequence });
                return new DiscountAccountRef { FullName = inactiveAccount.FullName, ListId = inactiveAccount.ListId };

            }
            catch (InvalidOperationException e)
            {
                // Any InvalidOperationException raised inside the try, from the Single checks or
                // from the repository calls, is rewrapped with its message and kept as the inner
                // exception.
                throw new QuickBooksMultipleAccountQueryException(e.Message, e);
            }
           
        }

        /// <summary>
        /// Adds an OtherIncome account under the fixed income name and returns the FullName and
        /// ListId reported for the added record; a QuickBooksException is logged and rethrown
        /// unchanged.
        /// </summary>
        private DiscountAccountRef CreateDefaultDiscountIncomeAccount()
        {
            try
            {
                var addedAccount = _accountRepository.Add(new AccountAdd
                {
                    AccountNumber = Client.StringResources.Properties.PublicResources.VpIncomeAccountNumber,
                    AccountType = AccountType.OtherIncome,
                    IsActive = "true",
                    Name = IncomeAccountName,
                    Desc = "Discounts taken as a result of using Melvivex Express Payment."
                });
                return new DiscountAccountRef { FullName = addedAccount.FullName, ListId = addedAccount.ListId };
            }
            catch (QuickBooksException e)
            {
                _log.Error(e);
                throw;
            }
        }

         /// <summary>
         /// Mirrors the income creation but with the OtherExpense type, the expense resource number
         /// and the expense name; failures are logged and rethrown the same way.
         /// </summary>
         private DiscountAccountRef CreateDefaultDiscountExpenseAccount()
         {
             try
             {
                 var addedAccount = _accountRepository.Add(new AccountAdd
                 {
                     AccountNumber = Client.StringResources.Properties.PublicResources.VpExpenseAccountNumber,
                     AccountType = AccountType.OtherExpense,
                     IsActive = "true",
                     Name = ExpenseAccountName,
                     Desc = "Discounts allowed as a result of using Melvivex Express Payment."
                 });
                 return new DiscountAccountRef { FullName = addedAccount.FullName, ListId = addedAccount.ListId };
             }
             catch (QuickBooksException e)
             {
                 _log.Error(e);
                 throw;
             }
         }
    }
}
