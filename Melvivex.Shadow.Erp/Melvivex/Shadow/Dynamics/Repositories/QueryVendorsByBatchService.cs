/*
 * Collects vendors for the distinct vendor ids in the payment commands. It sends the ids to the
 * SQL repository as pipe-joined strings of at most 100 ids per call and joins the results in batch
 * order.
 */
namespace Melvivex.Shadow.Dynamics.Repositories {
    using System.Collections.Generic;
    using System.Linq;
    using RalveVio.Core.CodeContracts;
    using Domain;
    using Extensions;

    public class QueryVendorsByBatchService : IQueryVendorsByBatchService
    {
        private readonly ISqlGPRepository _sqlRepository;

        public QueryVendorsByBatchService(ISqlGPRepository sqlRepository)
        {
            _sqlRepository = sqlRepository;
        }

        public List<GPVendor> QueryGpVendorsByPaymentCommands(IEnumerable<GPPaymentCommand> paymentCommands, int syncRequestId)
        {
            paymentCommands.RequireNotNull("paymentCommands");

            const int batchSize = 100;

            var vendorIds = paymentCommands.GetDistinctVendorIds().ToList();
            var vendors = new List<GPVendor>();
            for (int idx = 0; idx < vendorIds.Count; idx += batchSize)
            {
                // Example: with exactly 100 ids, idx 0 gives 100<100 false, so remaining is
                // 100-0=100. That makes one full batch, and the loop then stops.
                int remaining = (idx + batchSize) < vendorIds.Count ? batchSize : vendorIds.Count - idx;

                var vendorIdBatch = string.Join("|", vendorIds.GetRange(idx, remaining));
                vendors.AddRange(_sqlRepository.QueryGpVendorsByVendorIds(vendorIdBatch, "|", syncRequestId));
            }

            return vendors;
        }
    }
}
