/*
 * Shared contract inherited by the check and bill payment check repositories. It marks one
 * transaction, named by its id and edit sequence, with a reference number.
 */
using System.Diagnostics.CodeAnalysis;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "AsSent")]
    public interface IMarkAsSentRepository
    {
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "AsSent")]
        void MarkAsSent(string transactionId, string editSequence, string referenceNumber);

    }
}
