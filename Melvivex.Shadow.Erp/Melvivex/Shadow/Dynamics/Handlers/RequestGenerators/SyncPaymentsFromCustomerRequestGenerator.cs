/*
 * Builds an export request for customer payments and runs only when a sync filter setting turns it
 * on. IsEnabled reads the filter settings from the GP repository on every access and combines the
 * SyncPaymentsDown value with the base flag. SyncDirection is fixed to FromMelvivex.
 * GenerateRequest adds the stored checkpoint when it is positive, and AppendToRequest places that
 * single request into the envelope.
 */
using System.Collections.Generic;
using System.Linq;
using Melvivex.ContextData;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.DataContract;
using Melvivex.Shadow.Core.Shadow.DataInterface;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Logging;
using Melvivex.Shadow.Dynamics.Repositories;
using Melvivex.Shadow.Dynamics.Utilities;
using Melvivex.Shadow.Dynamics.Enums;

namespace Melvivex.Shadow.Dynamics.Handlers.RequestGenerators
{
    public class SyncPaymentsFromCustomerRequestGenerator : SyncFromMelvivexRequestGeneratorBase<Domain.GPPaymentFromCustomer>
    {
        public SyncPaymentsFromCustomerRequestGenerator(ISyncAgentContext syncAgentContext,
            ISqlGPRepository sqlGpRepository,
            IGPConnectionContextData gpConnectionContextData,
            GPSettingsContext gpSettingsContext
            )
            : base(syncAgentContext, sqlGpRepository, gpConnectionContextData, gpSettingsContext)
        {
        }

        public override bool IsEnabled
        {
            get
            {
                // If no SyncPaymentsDown setting exists, or its value is null, the result is
                // false, so the generator stays disabled unless the setting is explicitly true.
                var syncPaymentsFromCustomers = SqlGpRepository.QuerySyncFilterSetting().
                                                  FirstOrDefault(x => x.SettingType == FilterSettingType.SyncPaymentsDown)?.SettingValue ?? false;

                // The filter value is evaluated first, so base.IsEnabled is never read while the
                // setting is off.
                return syncPaymentsFromCustomers && base.IsEnabled;
            }
        }

        public override SyncDirection SyncDirection
        {
            get { return SyncDirection.FromMelvivex; }
        }

        public override bool AppendToRequest(request request, object gpSyncTypeRequest, int offset, int chunkSize, out int copiedCount)
        {
            request.RequireNotNull("request");
            // Any other object type makes the as cast yield null, which leaves
            // paymentsFromCustomers null.
            request.export.paymentsFromCustomers = gpSyncTypeRequest as requestExportPaymentsFromCustomers; ;
            // The whole export request counts as one item and is always reported as the last
            // batch, whatever offset and chunkSize are.
            copiedCount = 1;
            return true;
        }

        protected override GPSyncTypeRequest GenerateRequest(IEnumerable<GPSyncTypeRequest> existingRequests, int syncRequestId, string userId, string melvivexUserId)
        {
            var gpRequest = SerializationHelper.Create<requestExportPaymentsFromCustomers>();
            var checkpoint = GetCheckpoint();

            // A checkpoint of zero or below is left out, so the token stays unset.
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
