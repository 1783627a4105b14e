/*
 * A shared base for synced documents that holds reference ids, date, exclusion flag and currency;
 * each subclass decides whether its trading partner is excluded.
 */
using System;

namespace Melvivex.Shadow.Domain.Sync
{
    public abstract class DocumentBase : EntityBase, IExcludableDocument
    {
        public string ClientReferenceId { get; set; }
        public Guid Id { get; set; }
        public DateTime DocumentDate { get; set; }
        public bool IsExcluded { get; set; }
        public Currency Currency { get; set; }

        public abstract bool IsTradingPartnerExcluded { get; }
    }
}
