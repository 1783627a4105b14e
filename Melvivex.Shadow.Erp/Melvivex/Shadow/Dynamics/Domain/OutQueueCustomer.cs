/*
 * Maps a queued customer entry to MELVIVEX.OutQueueCustomer with a database-assigned Id, using
 * only OutQueueEntityBase fields and storing AccountingPackageId in the ERPCustomerId column.
 */
using FluentNHibernate.Data;
using FluentNHibernate.Mapping;

namespace Melvivex.Shadow.Dynamics.Domain
{
    public class OutQueueCustomer : OutQueueEntityBase
    {
    }

    public class OutQueueCustomerMap : ClassMap<OutQueueCustomer>
    {
        public OutQueueCustomerMap()
        {
            this.Schema("MELVIVEX");
            this.Table("OutQueueCustomer");
            this.Id(x => x.Id).GeneratedBy.Identity();

            Map(x => x.SyncRequestId);
            Map(x => x.AccountingPackageId).Column("ERPCustomerId");
        }
    }
}
