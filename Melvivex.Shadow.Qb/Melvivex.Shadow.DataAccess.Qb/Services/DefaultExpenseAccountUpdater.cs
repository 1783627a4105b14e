/*
 * Makes sure the default account named by Resources.MelvivexDefaultAccountFullName exists and is
 * active in QuickBooks. Both public methods query by that full name and share one private routine.
 * An active match is returned as is, and an inactive match is reactivated through a modify
 * request. With no match, a new expense subaccount is added under the account from the parent
 * account provider. GetActiveAccount hands back the resulting account, while EnsureAccountIsActive
 * discards it.
 */
using Melvivex.Shadow.Client.StringResources.Properties;
using Melvivex.Shadow.Domain.Qb.Repositories;
using System.Linq;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using System;
using Melvivex.Shadow.Domain.Qb;
using Melvivex.Shadow.Domain.Sync.Extensions;
using Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions;
using Melvivex.Shadow.DataAccess.Qb.Properties;
namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class DefaultExpenseAccountUpdater : IDefaultExpenseAccountUpdater
    {
        private readonly IAccountRepository _accountRepository;
        private readonly IDefaultParentAccountProvider _defaultParentAccountProvider;

        public DefaultExpenseAccountUpdater(IAccountRepository accountRepository, IDefaultParentAccountProvider defaultParentAccountProvider)
        {
            _accountRepository = accountRepository;
            _defaultParentAccountProvider = defaultParentAccountProvider;
        }

        public AccountRet GetActiveAccount()
        {
            var defaultAccounts = _accountRepository.Find(new AccountQueryCriteria
            {
                AccountName = Resources.MelvivexDefaultAccountFullName
            });
            return EnsureAccountIsActive(defaultAccounts);
        }

        public void EnsureAccountIsActive()
        {
            var defaultAccounts = _accountRepository.Find(new AccountQueryCriteria
            {
                AccountName = Resources.MelvivexDefaultAccountFullName
            });
            EnsureAccountIsActive(defaultAccounts);
        }

        private AccountRet EnsureAccountIsActive(QueryResponse<AccountRet> defaultAccounts)
        {
            // SingleOrDefault throws InvalidOperationException if two active accounts share the
            // full name, and the same holds for inactive ones at the next check.
            var activeAccount = defaultAccounts.SingleOrDefault(a => a.IsActive);
            if (activeAccount != null)
            {
                return activeAccount;
            }

            var inactiveAccount = defaultAccounts.SingleOrDefault(a => !a.IsActive);
            if (inactiveAccount == null)
            {
                return CreateDefaultDebitAccount();
            }

            // This is set before the modify request is built, because the request reads it back,
            // and it also makes the returned account report itself as active.
            inactiveAccount.IsActive = true;

            var accountAmendment = new AccountMod
            {
                ListID = inactiveAccount.ListId,
                IsActive = inactiveAccount.IsActive.ToQbString(),
                EditSequence = inactiveAccount.EditSequence
            };

            _accountRepository.Modify(accountAmendment);
            return inactiveAccount;
        }

        private AccountRet CreateDefaultDebitAccount()
        {
            try
            {
                // The parent is fetched first because the new account is created as its
                // subaccount; the account number, name and description come from resource strings.
                var defaultParentAccount = _defaultParentAccountProvider.GetAccount();
                var newAccount = new AccountAdd
                {
                    AccountNumber = PublicResources.VpDefaultExpenseAccountNumber,
                    Name = Resources.MelvivexDefaultAccountName,   
                    AccountType = AccountType.Expense,
                    Desc = Resources.MelvivexDefaultAccountDesc,
                    ParentRef = new ParentRef
                    {
                        FullName = defaultParentAccount.FullName,
                        ListId = defaultParentAccount.ListId
                    }
                };
                return _accountRepository.Add(newAccount);
            }
            catch (QuickBooksException ex) when(ex.Message.Contains("You cannot create subaccounts while your accountant is working on an Accountant's Copy"))
            {
                throw new CreateSubaccountFailureDueToAccountantsCopyException(ex.Message, ex);
            }
        }
    }
}
