/*
 * Maps a queued checkbook entry to MELVIVEX.OutQueueCheckbook with a database-assigned Id, using
 * only OutQueueEntityBase fields and storing AccountingPackageId in the ERPBankAccountId column.
 */
using FluentNHibernate.Data;
using FluentNHibernate.Mapping;

namespace Melvivex.Shadow.Dynamics.Domain
{
    public class OutQueueCheckbook : OutQueueEntityBase
    {
    }

    public class OutQueueCheckbookMap : ClassMap<OutQueueCheckbook>
    {
        public OutQueueCheckbookMap()
        {
            this.Schema("MELVIVEX");
            this.Table("OutQueueCheckbook");
            this.Id(x => x.Id).GeneratedBy.Identity();

            Map(x => x.SyncRequestId);
            Map(x => x.AccountingPackageId).Column("ERPBankAccountId");
        }
    }
}
