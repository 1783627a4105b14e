/*
 * Returns the default expense account supplied by an updater and caches it in the process-wide
 * memory cache, under a key read from resources and with a ten-second sliding expiration; requests
 * to make the account active are passed straight to the same updater.
 */
using System;
using Melvivex.Shadow.DataAccess.Qb.Properties;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using RalveVio.Core.CodeContracts;
using System.Runtime.Caching;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class DefaultDebitAccountProvider : IDefaultDebitAccountProvider
    {
        /// <summary>
        /// The property responsible for updating the default account if it is changed
        /// </summary>
        private readonly IDefaultExpenseAccountUpdater _defaultAccountUpdater;

        /// <summary>
        /// The object caching the default account
        /// </summary>
        private readonly ObjectCache _glAccountCache;

        private readonly CacheItemPolicy _cacheItemPolicy;

        public DefaultDebitAccountProvider(IDefaultExpenseAccountUpdater defaultAccountUpdater)
        {
            _defaultAccountUpdater = defaultAccountUpdater;
            _glAccountCache = MemoryCache.Default;
            const int CacheSlidingExpiration = 10;
            _cacheItemPolicy = new CacheItemPolicy
            {
                SlidingExpiration = new TimeSpan(0, 0, 0, CacheSlidingExpiration)
            };
        }

        public AccountRet GetAccount()
        {
            var key = Resources.MelvivexDefaultExpenseAccountCacheKey;
            if (_glAccountCache[key] != null)
                return _glAccountCache[key] as AccountRet;

            // This line is reached only on a cache miss. Whatever the updater returns is cached,
            // so later calls skip the updater until the entry has gone unread for ten seconds.
            var account = _defaultAccountUpdater.GetActiveAccount();
            _glAccountCache.Add(key, account, _cacheItemPolicy);
            return account;
        }

        /// <summary>
        /// This does not touch the cache, so GetAccount can keep returning the object that was
        /// cached before this call.
        /// </summary>
        public void EnsureAccountIsActive()
            => _defaultAccountUpdater.EnsureAccountIsActive();
    }
}
