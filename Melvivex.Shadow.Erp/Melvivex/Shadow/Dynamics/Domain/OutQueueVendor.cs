/*
 * Maps a queued vendor entry to MELVIVEX.OutQueueVendor with a database-assigned Id, using only
 * OutQueueEntityBase fields and storing AccountingPackageId in the ERPVendorId column.
 */
using FluentNHibernate.Data;
using FluentNHibernate.Mapping;

namespace Melvivex.Shadow.Dynamics.Domain
{
    public class OutQueueVendor : OutQueueEntityBase
    {
    }

    public class OutQueueVendorMap : ClassMap<OutQueueVendor>
    {
        public OutQueueVendorMap()
        {
            this.Schema("MELVIVEX");
            this.Table("OutQueueVendor");
            this.Id(x => x.Id).GeneratedBy.Identity();

            Map(x => x.SyncRequestId);
            Map(x => x.AccountingPackageId).Column("ERPVendorId");
        }
    }
}
