/*
 * Provides up-linking of customers by handing the work to a down-linking service that must also
 * implement IEntityLinkPersister<Customer>.
 */
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Vp.DataModel;
using Melvivex.Shadow.Domain.Vp.Services;


namespace Melvivex.Shadow.DataAccess.Vp.Services
{
    using System.Diagnostics.CodeAnalysis;

    public class MelvivexCustomerUpLinkingService : IMelvivexCustomerUpLinkingService
    {
        readonly IMelvivexCustomerLinkingService _downLinkingService;

        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "downLinking")]
        public MelvivexCustomerUpLinkingService(IMelvivexCustomerLinkingService downLinkingService)
        {
            _downLinkingService = downLinkingService;
        }

        /// <summary>
        /// Swaps the argument order, passing the assigned entity first and the unlinked one second.
        /// The cast throws InvalidCastException if the injected service does not implement
        /// IEntityLinkPersister&lt;Customer&gt;.
        /// </summary>
        public void LinkEntity(Customer unlinkedEntity, Customer assignedEntity)
        {
            ((IEntityLinkPersister<Customer>)_downLinkingService).LinkEntity(assignedEntity, unlinkedEntity);
        }
    }
}
