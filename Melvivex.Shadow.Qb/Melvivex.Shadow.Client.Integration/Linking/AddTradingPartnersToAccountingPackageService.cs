/*
 * Wraps an inner add service: any incoming entity whose name matches a name from the second entity
 * type's provider (ignoring case) gets renamed, and then the same sequence goes to the inner
 * service. The renames reach the inner service only if enumerating the source again yields the
 * same object instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Client.Integration.Linking
{
    public class AddTradingPartnersToAccountingPackageService<T1, T2> : IAddEntityService<T1> 
        where T1 : IUnlinkedEntity 
        where T2 : IUnlinkedEntity
    {
        private readonly IAddEntityService<T1> _addEntityService;
        private readonly IEntitiesProvider<T2> _melvivexEntitiesProvider;

        public AddTradingPartnersToAccountingPackageService(IAddEntityService<T1> addEntityService, IEntitiesProvider<T2> melvivexEntitiesProvider)
        {
            _addEntityService = addEntityService;
            _melvivexEntitiesProvider = melvivexEntitiesProvider;
        }

        public void AddEntities(IEnumerable<T1> source)
        {
            source.RequireNotNull("source");
            // Materialized once, so the provider is queried a single time rather than once per
            // incoming entity.
            var melvivexTradingPartners = _melvivexEntitiesProvider.GetEntities().ToArray();
            using (var enumerator = source.GetEnumerator())
                while (enumerator.MoveNext())            
                {
                    var tradingPartner = enumerator.Current;
                    if (melvivexTradingPartners.Any(x => x.Name.Equals(tradingPartner.Name, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        // Uses the runtime type name. Example: "Acme" meets an existing "ACME"
                        // and, as a Customer, becomes "Acme (Customer)".
                        tradingPartner.Name = tradingPartner.Name + " ({0})".FormatInvariant(tradingPartner.GetType().Name);
                    }
                }            
            _addEntityService.AddEntities(source);
        }
    }
}
