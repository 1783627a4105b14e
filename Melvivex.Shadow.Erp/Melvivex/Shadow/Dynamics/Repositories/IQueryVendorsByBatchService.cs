/*
 * Looks up GP vendors matching a set of payment commands, scoped to one sync request.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Dynamics.Domain;

namespace Melvivex.Shadow.Dynamics.Repositories
{
    public interface IQueryVendorsByBatchService
    {
        List<GPVendor> QueryGpVendorsByPaymentCommands(IEnumerable<GPPaymentCommand> paymentCommands, int syncRequestId);
    }
}
