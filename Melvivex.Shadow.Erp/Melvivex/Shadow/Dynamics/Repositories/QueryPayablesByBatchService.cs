/*
 * Collects payables for the distinct voucher numbers that the payment commands are applied to. It
 * queries the SQL repository in pipe-delimited batches of at most 100 numbers and joins the
 * returned lists in batch order.
 */
namespace Melvivex.Shadow.Dynamics.Repositories {
    using System.Collections.Generic;
    using System.Linq;
    using RalveVio.Core.CodeContracts;
    using Domain;
    using Extensions;

    public class QueryPayablesByBatchService : IQueryPayablesByBatchService
    {
        private readonly ISqlGPRepository _sqlRepository;

        public QueryPayablesByBatchService(ISqlGPRepository sqlRepository)
        {
            _sqlRepository = sqlRepository;
        }

        public List<GPPayable> QueryGpPayablesByPaymentCommands(IEnumerable<GPPaymentCommand> paymentCommands, int syncRequestId)
        {
            paymentCommands.RequireNotNull("paymentCommands");

            const int batchSize = 100;

            var vendorIds = paymentCommands.GetDistinctAppliedToVoucherNumbers().ToList();
            var payables = new List<GPPayable>();
            for (int idx = 0; idx < vendorIds.Count; idx += batchSize)
            {
                // Example: 250 numbers give batches of 100, 100 and 50. At idx 200, 200+100 is not
                // below 250, so remaining is 250-200=50. With no numbers the loop never runs and
                // the list stays empty.
                int remaining = (idx + batchSize) < vendorIds.Count ? batchSize : vendorIds.Count - idx;

                var batch = string.Join("|", vendorIds.GetRange(idx, remaining));
                payables.AddRange(_sqlRepository.QueryGpPayablesByVoucherNumbers(batch, "|", syncRequestId));
            }

            return payables;
        }
    }
}
