/*
 * Holds counts for sync filtering: eligible, selected and document-enabled totals, plus selected
 * and unselected partners split by whether they have one email or several.
 */
namespace Melvivex.Shadow.Core.Shadow.DataContract
{
    public class SyncFilterStats
    {
        public virtual int TotalEligible { get; set; }

        public virtual int TotalSelected { get; set; }

        public virtual int TotalDocEnabled { get; set; }

        public virtual int TotalSelectedWithSingleEmail { get; set;  }

        public virtual int TotalSelectedWithMultipleEmails { get; set;  }

        public virtual int TotalNotSelectedWithSingleEmail { get; set;  }

        public virtual int TotalNotSelectedWithMultipleEmails { get; set;  }
    }
}
