/*
 * Maps an outbound vendor payment queue row to MELVIVEX.OutQueueVendorPayment with a database
 * identity key. The subclass adds no fields of its own, and the inherited AccountingPackageId is
 * stored in the RefId column.
 */
using FluentNHibernate.Mapping;

namespace Melvivex.Shadow.Dynamics.Domain
{
    public class OutQueueVendorPayment : OutQueueEntityBase
    {
    }

    public class OutQueueVendorPaymentMap : ClassMap<OutQueueVendorPayment>
    {
        public OutQueueVendorPaymentMap()
        {
            Schema("MELVIVEX");
            Table("OutQueueVendorPayment");
            Id(x => x.Id).GeneratedBy.Identity();
            Map(x => x.SyncRequestId);
            Map(x => x.AccountingPackageId).Column("RefId");
        }
    }
}
