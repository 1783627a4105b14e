/*
 * Chooses the accounts-receivable account to debit for a customer, and caches that choice per
 * customer reference id in the process-wide MemoryCache.Default with a 10-second sliding expiry.
 * It asks the account repository for active receivable accounts. With exactly one, that account is
 * used; with none, a new one is created. With several, the receivable account on the customer's
 * latest invoice from the historical invoices provider decides, and the highest balance serves as
 * tie-breaker and fallback.
 */
using System;
using System.Globalization;
using System.Linq;
using Melvivex.Shadow.Client.StringResources.Properties;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using log4net;
using Melvivex.Shadow.DataAccess.Qb.Properties;
using Melvivex.Shadow.Domain.Qb;
using System.Runtime.Caching;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class DefaultArAccountProvider : IDefaultArAccountProvider
    {
        /// <summary>
        /// The value is in seconds and the expiry slides, so each cache read resets the timer and
        /// an entry lives as long as lookups for the customer keep coming within 10 seconds of each
        /// other.
        /// </summary>
        private const int CacheSlidingExpiration = 10;
        private readonly IHistoricalInvoicesProvider _historicalInvoicesProvider;
        private readonly IAccountRepository _accountRepository;
        private readonly ILog _log;
        private readonly ObjectCache _glAccountCache;
        private readonly CacheItemPolicy _cacheItemPolicy;

        public DefaultArAccountProvider(IHistoricalInvoicesProvider historicalInvoicesProvider,
            IAccountRepository accountRepository, ILogManager logManager)
        {
            logManager.RequireNotNull("logManager");

            _historicalInvoicesProvider = historicalInvoicesProvider;
            _accountRepository = accountRepository;
            _log = logManager.GetLogger(GetType());
            _glAccountCache = MemoryCache.Default;
            _cacheItemPolicy = new CacheItemPolicy { SlidingExpiration = TimeSpan.FromSeconds(CacheSlidingExpiration) };
        }

        public AccountRet GetDefaultDebitAccount(Customer customer, int daysBackToSearch)
        {
            customer.RequireNotNull("customer");

            // For reference id 42 the key is DefaultDebitAccount_42, and a cached account under
            // that key is returned without querying the repository.
            var cacheKey = string.Format("DefaultDebitAccount_{0}", customer.ClientReferenceId);
            if (_glAccountCache[cacheKey] != null)
            {
                var cachedValue = _glAccountCache[cacheKey] as AccountRet;
                return cachedValue;
            }

            var accounts = _accountRepository.Find(new AccountQueryCriteria
            {
                AccountTypes = new[] { AccountType.AccountsReceivable },
                IsActive = true
            });
            // Exactly one active receivable account leaves nothing to choose between.
            if (accounts.Count() == 1)
            {
                var account = accounts.Single();
                _glAccountCache.Add(cacheKey, account, _cacheItemPolicy);
                return account;
            }

            if (!accounts.Any())
            {
                //This default does not have a ClientReferenceId since the same account is used for all the customers
                var accountRet = CreateDefaultArAccount(1, "Accounts Receivable");
                _glAccountCache.Add(cacheKey, accountRet, _cacheItemPolicy);
                return accountRet;
            }

            // With several active receivable accounts, the customer's most recent invoice within
            // daysBackToSearch picks the one the customer was billed against.
            var lastInvoiceRet = _historicalInvoicesProvider.GetLastInvoice(customer, daysBackToSearch);

            if (lastInvoiceRet == null)
            {
                // With no invoice in the window, the account with the largest Balance wins; for
                // balances of 500, 1200 and 0, the 1200 account is returned.
                var account = accounts.OrderByDescending(a => a.Balance).First();

                _glAccountCache.Add(cacheKey, account, _cacheItemPolicy);

                return account;
            }

            var arAccountCriteria = new AccountQueryCriteria
            {
                AccountName = lastInvoiceRet.ARAccountRef.FullName
            };

            // The lookup is by full name only, so matches may be inactive or of another type and
            // are filtered below.
            var arAccounts = _accountRepository.Find(arAccountCriteria);

            var historicalInvoiceArAccount =
                arAccounts.OrderByDescending(a => a.Balance).FirstOrDefault(a => a.IsActive && a.AccountType == AccountType.AccountsReceivable);

            if (historicalInvoiceArAccount == null)
            {
                // The invoice's account is no longer usable, so the active receivable account with
                // the largest balance is taken instead.
                historicalInvoiceArAccount = accounts.OrderByDescending(a => a.Balance).First();
            }

            _glAccountCache.Add(cacheKey, historicalInvoiceArAccount, _cacheItemPolicy);
            return historicalInvoiceArAccount;
        }

        /// <summary>
        /// Adds an active receivable account, and on a QuickBooksException retries recursively with
        /// the next account number and a suffix built from the failure count. From 1 and Accounts
        /// Receivable, the attempts are 1 Accounts Receivable, 2 Accounts Receivable-0, 3 Accounts
        /// Receivable-1, 4 Accounts Receivable-2 and 5 Accounts Receivable-3; a failure at
        /// failCount 4 is rethrown.
        /// </summary>
        private AccountRet CreateDefaultArAccount(int accountNumber, string accountName, string accountNameSuffix = "", int failCount = 0)
        {
            try
            {
                var addAccount = new AccountAdd
                {
                    AccountNumber = accountNumber.ToString(CultureInfo.InvariantCulture),
                    AccountType = AccountType.AccountsReceivable,
                    IsActive = "true",
                    Name = accountName + accountNameSuffix,
                    Desc = "Unpaid or unapplied customer invoices or credits"
                };

                return _accountRepository.Add(addAccount);
            }
            catch (QuickBooksException ex)
            {
                if (failCount > 3)
                {
                    throw;
                }

                _log.Error(ex);
                // The suffix replaces the previous one rather than extending it, because it is
                // rebuilt from failCount on every retry.
                accountNameSuffix = "-" + failCount;
                return CreateDefaultArAccount(accountNumber + 1, accountName, accountNameSuffix, failCount + 1);
            }
        }
    }
}
