/*
 * Maps a queued payment command to MELVIVEX.OutQueuePaymentCommand with a database-assigned Id,
 * adding to the OutQueueEntityBase fields the voucher number and document type it is applied to.
 */
using FluentNHibernate.Data;
using FluentNHibernate.Mapping;

namespace Melvivex.Shadow.Dynamics.Domain
{
    public class OutQueuePaymentCommand : OutQueueEntityBase
    {
        public virtual string AppliedToVoucherNumber { get; set; }
        public virtual int AppliedToDocumentType { get; set; }
    }

    public class OutQueuePaymentCommandMap : ClassMap<OutQueuePaymentCommand>
    {
        public OutQueuePaymentCommandMap()
        {
            this.Schema("MELVIVEX");
            this.Table("OutQueuePaymentCommand");
            this.Id(x => x.Id).GeneratedBy.Identity();

            Map(x => x.SyncRequestId);
            Map(x => x.AppliedToVoucherNumber);
            Map(x => x.AppliedToDocumentType);
            // AccountingPackageId is stored in CheckVoucherNumber, which is a separate column from
            // AppliedToVoucherNumber.
            Map(x => x.AccountingPackageId).Column("CheckVoucherNumber");
        }
    }
}
