/*
 * Formats the counts of a payment send as one line of text.
 */
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.ViewModels
{
    public class SentResultsSummary : ResultsSummary
    {
        public override string ToString()
        {
            // The plural "s" is dropped only when exactly one payment was sent, and each other
            // count appears only when it is above zero. For example, 1 sent, 0 pending, 2 failed
            // and 0 voided give "1 payment sent, 2 failed".
            return
                string.Format("{0} payment{1} sent", CountSent,
                              (CountSent == 1 ? string.Empty : "s")) +
                (CountPending > 0 ? string.Format(", {0} to be approved", CountPending) : string.Empty) +
                (CountFailed > 0 ? string.Format(", {0} failed", CountFailed) : string.Empty) +
                (CountVoided > 0 ? string.Format(", {0} voided", CountVoided) : string.Empty);
        }
    }
}
