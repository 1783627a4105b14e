/*
 * Picks the collaborators from the first type argument. For Customer it pairs the customer
 * persister with the vendor provider; for Vendor it pairs the vendor persister with the customer
 * provider, so new entities are checked against names of the opposite kind. For any other type, or
 * when a cast fails, the fields stay null. Each call to the make method builds a new service over
 * the same pair.
 */
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.Client.Integration.Linking
{
    public class AddTradingPartnersToAccountingPackageServiceFactory<T1, T2> : IAddEntitiesToAccountingPackageServiceFactory<T1, T2>
        where T1 : IUnlinkedEntity 
        where T2 : IUnlinkedEntity
    {
        private readonly IAddEntityService<T1> _addEntityService;
        private readonly IEntitiesProvider<T2> _melvivexEntitiesProvider;

        public AddTradingPartnersToAccountingPackageServiceFactory(
            IQuickBooksVendorPersister vendorPersister, 
            IQuickBooksCustomerPersister customerPersister, 
            IMelvivexVendorProvider vendorProvider,
            IMelvivexCustomerProvider customerProvider)
        {
            var tradingPartnerType = typeof(T1);

            if (tradingPartnerType == typeof(Customer))
            {
                _addEntityService = customerPersister as IAddEntityService<T1>;
                _melvivexEntitiesProvider = vendorProvider as IEntitiesProvider<T2>;
            }

            if (tradingPartnerType == typeof(Vendor))
            {
                _addEntityService = vendorPersister as IAddEntityService<T1>;
                _melvivexEntitiesProvider = customerProvider as IEntitiesProvider<T2>;;
            }
        }

        public AddTradingPartnersToAccountingPackageService<T1, T2> MakeAddEntitiesToAccountingPackageService()
        {
            return new AddTradingPartnersToAccountingPackageService<T1, T2>(_addEntityService, _melvivexEntitiesProvider);
        }
    }
}
