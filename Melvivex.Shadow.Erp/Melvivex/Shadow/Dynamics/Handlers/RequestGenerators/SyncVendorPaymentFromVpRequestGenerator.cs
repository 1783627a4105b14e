/*
 * Builds the single request that asks the service for vendor payments newer than the stored
 * checkpoint. IsEnabled decides whether the generator runs at all. GenerateRequest creates the
 * payload. AppendToRequest then places that payload into the export section of the shared request
 * object that the caller passes in.
 */
using System.Collections.Generic;
using System.Linq;
using Melvivex.ContextData;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.DataContract;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Repositories;
using Melvivex.Shadow.Dynamics.Utilities;

namespace Melvivex.Shadow.Dynamics.Handlers.RequestGenerators
{
    /// <summary>
    /// Asks for the vendor payments made in Melvivex since the last checkpoint; the payment history
    /// importer takes them into GP as manual checks. The counterpart of SyncVendorPaymentToVpRequestGenerator.
    /// </summary>
    public class SyncVendorPaymentFromVpRequestGenerator : SyncFromMelvivexRequestGeneratorBase<GPPayableCheck>
    {
        public SyncVendorPaymentFromVpRequestGenerator(ISyncAgentContext syncAgentContext, ISqlGPRepository sqlGpRepository, IGPConnectionContextData gpConnectionContextData, GPSettingsContext gpSettingsContext)
            : base(syncAgentContext, sqlGpRepository, gpConnectionContextData, gpSettingsContext) { }

        /// <summary>
        /// Gated by the SyncAPDown filter setting, as customer payments are by SyncPaymentsDown.
        /// </summary>
        public override bool IsEnabled
        {
            get
            {
                // A missing SyncAPDown row and a null setting value both read as false, so the
                // generator stays off until the setting exists and is true.
                var syncApDown = SqlGpRepository.QuerySyncFilterSetting().FirstOrDefault(x => x.SettingType == FilterSettingType.SyncAPDown)?.SettingValue ?? false;
                // The filter setting and the base class's own check must both be true for the
                // generator to run.
                return syncApDown && base.IsEnabled;
            }
        }

        public override bool AppendToRequest(request request, object gpSyncTypeRequest, int offset, int chunkSize, out int copiedCount)
        {
            request.RequireNotNull("request");
            // The whole payload is placed in one step, and offset and chunkSize are not used. The
            // as cast leaves vendorPayments null if the object is of any other type.
            request.export.vendorPayments = gpSyncTypeRequest as requestExportVendorPayments;
            // Because everything is copied at once, copiedCount is always 1 and the method always
            // returns true.
            copiedCount = 1;
            return true;
        }

        protected override GPSyncTypeRequest GenerateRequest(IEnumerable<GPSyncTypeRequest> existingRequests, int syncRequestId, string userId, string melvivexUserId)
        {
            var gpRequest = SerializationHelper.Create<requestExportVendorPayments>();
            var checkpoint = GetCheckpoint();
            // A checkpoint of zero or less leaves checkpointToken unset. For example, a stored
            // checkpoint of 0 produces a request with no token, while 57 produces one with token
            // 57.
            if (checkpoint > 0)
            {
                gpRequest.checkpointToken = checkpoint;
            }

            return new GPSyncTypeRequest
            {
                TypeRequest = gpRequest
            };
        }
    }
}
