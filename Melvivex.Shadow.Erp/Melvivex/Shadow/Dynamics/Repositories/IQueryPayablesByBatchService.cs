/*
 * Looks up GP payables matching a set of payment commands, scoped to one sync request.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Dynamics.Domain;

namespace Melvivex.Shadow.Dynamics.Repositories
{
    public interface IQueryPayablesByBatchService
    {
        List<GPPayable> QueryGpPayablesByPaymentCommands(IEnumerable<GPPaymentCommand> paymentCommands,
            int syncRequestId);
    }
}
