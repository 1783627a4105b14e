/*
 * Records the id and date of an excluded document.
 */
using System;

namespace Melvivex.Shadow.Domain.Sync
{
    public class ExcludedDocument
    {
        public DateTime DocumentDate { get; set; }
        public string DocumentId { get; set; }
    }
}
