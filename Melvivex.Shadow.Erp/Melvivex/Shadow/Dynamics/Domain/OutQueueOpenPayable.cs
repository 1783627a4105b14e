/*
 * Maps a queued open-payable entry to MELVIVEX.OutQueueOpenPayable with a database-assigned Id,
 * using only OutQueueEntityBase fields and storing AccountingPackageId in the VoucherRefId column.
 */
using FluentNHibernate.Data;
using FluentNHibernate.Mapping;

namespace Melvivex.Shadow.Dynamics.Domain
{
    public class OutQueueOpenPayable : OutQueueEntityBase
    {
    }

    public class OutQueueOpenPayableMap : ClassMap<OutQueueOpenPayable>
    {
        public OutQueueOpenPayableMap()
        {
            this.Schema("MELVIVEX");
            this.Table("OutQueueOpenPayable");
            this.Id(x => x.Id).GeneratedBy.Identity();

            Map(x => x.SyncRequestId);
            Map(x => x.AccountingPackageId).Column("VoucherRefId");
        }
    }

}
