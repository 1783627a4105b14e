/*
 * Chooses the accounts-payable account that a vendor's bills and credits are posted to, and caches
 * that choice per vendor in the process-wide default memory cache. GetDefaultCreditAccount tries
 * four cases in order. A single active accounts-payable account is used as it is. When there is
 * none, a new one is created. When there are several and the vendor has no recent bill, the one
 * with the highest balance is used. Otherwise the account named on that recent bill is used.
 * CreateDefaultApAccount adds the new account and, when an add fails, retries under new numbers
 * and names.
 */
using System;
using System.Globalization;
using System.Linq;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using System.Runtime.Caching;
using log4net;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class DefaultApAccountProvider : IDefaultApAccountProvider
    {
        private readonly IHistoricalBillsProvider _historicalBillsProvider;
        private readonly IAccountRepository _accountRepository;
        private readonly ILog _log;
        /// <summary>
        /// Time for cached data to persist (in seconds)
        /// </summary>
        private const int CacheSlidingExpiration = 10;
        /// <summary>
        /// This cache is shared with every other user of MemoryCache.Default, so entries are told
        /// apart only by their key.
        /// </summary>
        private readonly ObjectCache _glAccountCache;
        private readonly CacheItemPolicy _cacheItemPolicy;
        

        public DefaultApAccountProvider(IQbDataContext context, IHistoricalBillsProvider historicalBillsProvider,
            ILogManager logManager)
        {
            logManager.RequireNotNull("logManager");
            _historicalBillsProvider = historicalBillsProvider;
            context.RequireNotNull("context");
            _accountRepository = context.Accounts;
            _log = logManager.GetLogger(GetType());
            
            _glAccountCache = MemoryCache.Default;
            // With a sliding expiration, an entry is dropped once it has gone unread for ten
            // seconds, and each read extends its life.
            _cacheItemPolicy = new CacheItemPolicy
            {
                SlidingExpiration = new TimeSpan(0, 0, 0, CacheSlidingExpiration)
            };
        }

        public AccountRet GetDefaultCreditAccount(Vendor vendor, int maxVendorGlInvoicedDays)
        {
            vendor.RequireNotNull("vendor");
            // The key includes the vendor's reference id, so the choice is cached per vendor.
            var key = $"DefaultCreditAccount_{vendor.ClientReferenceId}";
            if (_glAccountCache[key] != null)
                return _glAccountCache[key] as AccountRet;

            var findResult = _accountRepository.Find(new AccountQueryCriteria
            {
                AccountTypes = new[] {AccountType.AccountsPayable},
                IsActive = true
            });
            //requirement is only to have 1
            if (findResult.Count() == 1)
            {
                var singleResult = findResult.Single();
                _glAccountCache.Add(key, singleResult, _cacheItemPolicy);
                return singleResult;
            }

            //this account will be used if there are NO other accounts in the list
            if (!findResult.Any())
            {
                var ret = CreateDefaultApAccount(20000, "Accounts Payable");
                _glAccountCache.Add(key, ret, _cacheItemPolicy);
                return ret;
            }

            //we now have two conflicting items: multiple accounts and no defaults
            var lastBill = _historicalBillsProvider.GetLastBill(vendor, maxVendorGlInvoicedDays);
            if (lastBill == null)
            {
                // When there are several active accounts and no bill in the window, the largest
                // balance wins: with balances of 500 and 1200, the 1200 account is returned.
                var ret = findResult.OrderByDescending(a => a.Balance).First();
                _glAccountCache.Add(key, ret, _cacheItemPolicy);
                return ret;
            }

            //but we DO have a hit...
            var historicAccount = _accountRepository.Find(new AccountQueryCriteria
            {
                AccountName = lastBill.APAccountRef.FullName
            });
            // The lookup by name can match accounts of any type or status, so only active
            // accounts-payable accounts qualify, taken highest balance first.
            var account = historicAccount
                .OrderByDescending(a => a.Balance)
                .FirstOrDefault(a => a.IsActive && a.AccountType == AccountType.AccountsPayable);
            // When no account qualifies, the method returns null without caching it, so the next
            // call runs the whole search again.
            if (account == null)
                return null;
            _glAccountCache.Add(key, account, _cacheItemPolicy);
            return account;
        }

        private AccountRet CreateDefaultApAccount(int accountNumber, string accountName, string accountNameSuffix = "",
            int failCount = 0)
        {
            try
            {
                return _accountRepository.Add(new AccountAdd
                {
                    AccountNumber = accountNumber.ToString(CultureInfo.InvariantCulture),
                    AccountType = AccountType.AccountsPayable,
                    IsActive = "true",
                    Name = string.Concat(accountName, accountNameSuffix),
                    Desc = "Unpaid or unapplied vendor bills or credits",
                });
            }
            catch (QuickBooksException e)
            {
                // At most five attempts are made: failures at failCount 0 to 3 are retried, and a
                // failure at failCount 4 is rethrown without being logged.
                if (failCount > 3)
                    throw;
                _log.Error(e);
                // Each retry moves to the next account number and adds a suffix built from the
                // previous count, so the tries run from 20000 'Accounts Payable' and 20001
                // 'Accounts Payable-0' up to 20004 'Accounts Payable-3'.
                accountNameSuffix = string.Concat("-", failCount);
                return CreateDefaultApAccount(accountNumber + 1, accountName, accountNameSuffix, failCount + 1);
            }
        }
    }
}
