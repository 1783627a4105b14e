/*
 * Looks up a vendor's default debit GL account and caches it in the process-wide MemoryCache under
 * a key built from the vendor's ClientReferenceId. On a cache miss it asks the injected provider
 * for the account, maps it to a GlAccount, and stores it with a sliding expiration.
 */
using System;
using System.Runtime.Caching;
using AutoMapper;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Strategies;
using CodeContracts = RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class GlAccountSelectionService : IGlAccountSelectionStrategy
    {
        /// <summary>
        /// Seconds, because the constructor passes it as the seconds argument of TimeSpan: an entry
        /// not read for 10 seconds is evicted.
        /// </summary>
        private const int CacheSlidingExpiration = 10;
        private readonly IDefaultDebitAccountProvider _defaultGlAccountProvider;

        private readonly ObjectCache _glAccountCache;
        private readonly CacheItemPolicy _cacheItemPolicy;

        public GlAccountSelectionService(IDefaultDebitAccountProvider defaultGlAccountProvider)
        {
            _defaultGlAccountProvider = defaultGlAccountProvider;

            // MemoryCache.Default is shared by the whole process, so every instance of this
            // service reads and writes the same entries.
            _glAccountCache = MemoryCache.Default;
            _cacheItemPolicy = new CacheItemPolicy
            {
                SlidingExpiration = new TimeSpan(0, 0, 0, CacheSlidingExpiration)
            };
        }

        public GlAccount GetDefaultDebitAccount(Vendor vendor, int maxVendorGlInvoicedDays)
        {
            CodeContracts.CodeContractExtensions.RequireNotNull(vendor, "vendor");

            var cacheKey = $"DefaultDebitAccount_{vendor.ClientReferenceId}";

            if (_glAccountCache[cacheKey] != null)
            {
                return _glAccountCache[cacheKey] as GlAccount;
            }

            var glAccount = Mapper.Map<GlAccount>(_defaultGlAccountProvider.GetAccount());

            // MemoryCache.Add keeps an entry that is already stored under the key and does not
            // overwrite it.
            _glAccountCache.Add(cacheKey, glAccount, _cacheItemPolicy);

            return glAccount;
        }
    }
}
