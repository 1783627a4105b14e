/*
 * Makes a service that adds trading partners to the accounting package, for two unlinked-entity
 * types T1 and T2.
 */
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Integration.Linking
{
    public interface IAddEntitiesToAccountingPackageServiceFactory<T1, T2>
        where T1 : IUnlinkedEntity
        where T2 : IUnlinkedEntity
    {
        AddTradingPartnersToAccountingPackageService<T1, T2> MakeAddEntitiesToAccountingPackageService();
    }
}
