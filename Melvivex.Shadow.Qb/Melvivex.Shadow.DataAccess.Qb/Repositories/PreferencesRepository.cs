/*
 * Supplies company preferences from QuickBooks, mainly the sales tax defaults. The preferences
 * object is cached in the process-wide default memory cache under one key, with a ten-minute
 * sliding expiration. GetAll reads the cache or else sends a single preferences query. The tax
 * helpers all call GetAll and treat missing sales tax preferences as tax being disabled.
 * GetDefaultTaxRate resolves the default tax item against the rates from the injected provider.
 */
using System;
using System.Linq;
using System.Runtime.Caching;
using AutoMapper;
using Melvivex.Shadow.DataAccess.Qb.Core;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.DataAccess.Qb.Repositories
{
    public class PreferencesRepository : ITaxCodePreferencesProvider
    {
        private const int CacheSlidingExpiration = 10; // Minutes
        private const string CacheKey = "TaxCodePreferences";
        private readonly IQbSession _session;
        private readonly ITaxRateProvider _taxRateProvider;
        private readonly ObjectCache _preferencesCache;
        private readonly CacheItemPolicy _cacheItemPolicy;

        public PreferencesRepository(IQbSession session, ITaxRateProvider taxRateProvider)
        {
            _session = session;
            _taxRateProvider = taxRateProvider;
            // MemoryCache.Default is shared by the whole process, so every instance reads and
            // writes the same entry, and each access resets its sliding ten-minute window.
            _preferencesCache = MemoryCache.Default;
            _cacheItemPolicy = new CacheItemPolicy
                                   {
                                       SlidingExpiration = new TimeSpan(0, 0, CacheSlidingExpiration, 0)
                                   };
        }

        public PreferencesRet GetAll()
        {
            if (_preferencesCache[CacheKey] != null)
            {
                return _preferencesCache[CacheKey] as PreferencesRet;
            }

            var queryRqType = new PreferencesQueryRqType();
            var queryRsType = _session.ExecuteRequest(queryRqType).Items[0] as PreferencesQueryRsType;

            if (queryRsType != null)
            {
                // A response without preferences is cached as an empty object, so the tax methods
                // see null sales tax preferences rather than a null result.
                var preferences = queryRsType.PreferencesRet ?? new PreferencesRet();
                _preferencesCache.Add(CacheKey, preferences, _cacheItemPolicy);

                return preferences;
            }
            return null;
        }

        public bool IsTaxEnabled()
        {
            return GetAll().SalesTaxPreferences != null;
        }

        public TaxCode GetDefaultTaxableTaxCode()
        {
            var salesTaxPreferences = GetAll().SalesTaxPreferences;
            
            return salesTaxPreferences == null
                       ? null
                       : Mapper.Map<TaxCode>(salesTaxPreferences.DefaultTaxableSalesTaxCodeRef);
        }

        public TaxCode GetDefaultNonTaxableTaxCode()
        {
            var salesTaxPreferences = GetAll().SalesTaxPreferences;

            return salesTaxPreferences == null
                       ? null
                       : Mapper.Map<TaxCode>(salesTaxPreferences.DefaultNonTaxableSalesTaxCodeRef);
        }

        public ITaxRate GetDefaultTaxRate()
        {
            var salesTaxPreferences = GetAll().SalesTaxPreferences;

            if (salesTaxPreferences == null)
            {
                return null;
            }

            // The default tax item's list id is matched against each rate's ClientReferenceId;
            // SingleOrDefault gives null when none match and throws if several do.
            var defaultTaxRateId = salesTaxPreferences.DefaultItemSalesTaxRef.ListId;
            var taxRates = _taxRateProvider.GetAllTaxRatesAndGroups();
            var defaultTaxRate = taxRates.SingleOrDefault(t => t.ClientReferenceId == defaultTaxRateId);

            if (defaultTaxRate == null)
            {
                return null;
            }

            return defaultTaxRate;
        }
    }
}
