/*
 * Base class holding the identity key, the sync request id and the accounting package id that are
 * shared by outbound queue rows.
 */
namespace Melvivex.Shadow.Dynamics.Domain
{
    public class OutQueueEntityBase
    {
        public virtual int Id { get; set; }
        public virtual int SyncRequestId { get; set; }
        public virtual string AccountingPackageId { get; set; }
    }
}
