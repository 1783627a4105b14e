using System.Linq;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Client.StringResources.Properties;
using System;
using Caching = System.Runtime.Caching;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    /// <summary>
    /// Finds (reactivating it if inactive) or creates the expense account named by
    /// MelvivexDefaultAccountName and caches it under one fixed key for all callers.
    /// </summary>
    public class DefaultParentAccountProvider : IDefaultParentAccountProvider
    {
        private readonly IQbDataContext _context;

        /// <summary>
        /// The key for the cache
        /// </summary>
        private const string CacheKey = "DefaultDebitParentAccount";

        /// <summary>
        /// Time for cached data to persist (in seconds)
        /// </summary>
        private const int CacheSlidingExpiration = 10;

        /// <summary>
        /// Lookup and creation both use this name, so changing it makes existing files get a second
        /// account.
        /// </summary>
        private const string MelvivexDefaultAccountName = "Unclassified";
        private const string MelvivexDefaultAccountDesc = "Account Melvivex assigns all payable bill items and bill adjustments to by default.";

        /// <summary>
        /// Caching object for the GL account
        /// </summary>
        private readonly Caching.ObjectCache _glAccountCache;

        private readonly Caching.CacheItemPolicy _cacheItemPolicy;

        public DefaultParentAccountProvider(IQbDataContext context) 
        {
            _context = context;
            _glAccountCache = Caching.MemoryCache.Default;
            _cacheItemPolicy = new Caching.CacheItemPolicy
            {
                SlidingExpiration = new TimeSpan(0, 0, 0, CacheSlidingExpiration)
            };
        }

        public AccountRet GetAccount()
        {
            if (_glAccountCache[CacheKey] != null)
                return _glAccountCache[CacheKey] as AccountRet;

            // SingleOrDefault throws if two active accounts share the name. An inactive match
            // alone is reactivated rather than a duplicate being added.
            var accounts = _context.Accounts.Find(new AccountQueryCriteria
            {
                AccountName = MelvivexDefaultAccountName
            });
            var inactiveAccount = accounts.FirstOrDefault(f => !f.IsActive);
            var result = accounts.SingleOrDefault(f => f.IsActive) ?? (inactiveAccount != null
                ? _context.Accounts.Modify(new AccountMod { ListID = inactiveAccount.ListId, IsActive = "true", EditSequence = inactiveAccount.EditSequence })
                : CreateDefaultParentDebitAccount(MelvivexDefaultAccountName));

            // Add throws on a null value, so a failed create surfaces here instead of caching
            // nothing.
            _glAccountCache.Add(CacheKey, result, _cacheItemPolicy);
            return result;
        }

        private AccountRet CreateDefaultParentDebitAccount(string accountName)
        {
            // No retry, unlike the payable account create, so a name or number clash propagates to
            // the caller.
            return _context.Accounts.Add(new AccountAdd
            {
                AccountNumber =  PublicResources.VpDefaultAccountNumber,
                Name = accountName,
                AccountType = AccountType.Expense,
                Desc = MelvivexDefaultAccountDesc
            });
        }
    }
}
