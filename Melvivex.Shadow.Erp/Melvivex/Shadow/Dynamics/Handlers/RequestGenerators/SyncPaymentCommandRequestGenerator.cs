/*
 * Sends payment commands in the ToMelvivex direction. Instead of the base out-queue query, it
 * first empties the payment-command out queue. It then queries the queue once per payment batch
 * the user selected for the current GP company and maps the combined list. After mapping, it
 * enables the ERP vendor behind each command, and a failure there only goes to telemetry. It is
 * gated by the SyncPaymentCommand filter setting, and chunking works as in the other generators.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using log4net;
using Melvivex.ContextData;
using Melvivex.Logging;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.ContextData;
using Melvivex.Shadow.Core.Shadow.DataContract;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Enums;
using Melvivex.Shadow.Dynamics.Mapper;
using Melvivex.Shadow.Dynamics.Repositories;

namespace Melvivex.Shadow.Dynamics.Handlers.RequestGenerators
{
    public class SyncPaymentCommandRequestGenerator : SyncToMelvivexRequestGeneratorBase<GPPaymentCommand, requestImportPaymentCommand>
    {
        /// <summary>
        /// Kept here because the base keeps its own mapper private and this class overrides
        /// GenerateRequest.
        /// </summary>
        private readonly IMapper<GPPaymentCommand, requestImportPaymentCommand> _mapper;
        /// <summary>
        /// Supplies the batch selections that decide which out-queue rows are queried.
        /// </summary>
        private readonly IPaymentBatchSelectionContext _paymentBatchSelectionContext;
        private readonly GpTelemetryPublisher _telemetryPublisher;

        public SyncPaymentCommandRequestGenerator(IMapper<GPPaymentCommand, requestImportPaymentCommand> mapper,
                                                  ISyncAgentContext syncAgentContext,
                                                  ISqlGPRepository sqlGpRepository,
                                                  IPaymentBatchSelectionContext paymentBatchSelectionContext,
                                                  GpTelemetryPublisher telemetryPublisher,
                                                  IGPConnectionContextData gpConnectionContextData,
                                                  GPSettingsContext gpSettingsContext)
            : base(syncAgentContext, sqlGpRepository, gpConnectionContextData, mapper, gpSettingsContext)
        {
            // Only the batch context is checked here. The mapper is checked in the base, and the
            // telemetry publisher is not checked.
            paymentBatchSelectionContext.RequireNotNull("paymentBatchSelectionContext");
            _mapper = mapper;
            _paymentBatchSelectionContext = paymentBatchSelectionContext;
            _telemetryPublisher = telemetryPublisher;
        }

        #region ISyncRequestGenerator Member

        public override bool IsEnabled
        {
            get
            {
                // Enumerable.First throws InvalidOperationException when no SyncPaymentCommand
                // setting row exists.
                var feature = SqlGpRepository.QuerySyncFilterSetting().First(x => x.SettingType == FilterSettingType.SyncPaymentCommand);
                return feature.SettingValue;
            }
        }

        #endregion

        public override bool AppendToRequest(request request, object gpSyncTypeRequest, int offset, int chunkSize, out int copiedCount)
        {
            request.RequireNotNull("request");

            requestImportPaymentCommand[] requestEntries;
            bool fullyAppended = AppendCollection(gpSyncTypeRequest, out requestEntries, offset, chunkSize);

            // Replaces paymentCommands with this chunk only. copiedCount lets the caller move the
            // offset forward.
            request.import.paymentCommands = requestEntries;
            copiedCount = requestEntries.Length;

            return fullyAppended;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected override GPSyncTypeRequest GenerateRequest(IEnumerable<GPSyncTypeRequest> existingRequests, int syncRequestId, string userId, string melvivexUserId)
        {
            // Runs its own batch-filtered query instead of the base out-queue query keyed by user
            // IDs; userId and melvivexUserId are not used here.
            var selectedBatches = GetSelectedBatchesForCurrentGpContext();
            var paymentCommands = new List<GPPaymentCommand>();

            // Runs once, before the first QueryPaymentOutQueueByFilters call, so every batch query
            // runs after the emptying.
            SqlGpRepository.EmptyOutQueuePaymentCommand();

            // If no batch is selected for this company, the list stays empty and an empty array is
            // mapped. A command returned by two batches is added twice.
            foreach (var paymentBatch in selectedBatches)
            {
                paymentCommands.AddRange(SqlGpRepository.QueryPaymentOutQueueByFilters(syncRequestId, paymentBatch.BatchId, paymentBatch.BankAccountId));
            }

            // Mapping finishes before any vendor is enabled, so the returned request never depends
            // on whether enabling works.
            var typeRequest = _mapper.MapFrom(paymentCommands.ToArray());

            var generateRequest = new GPSyncTypeRequest
                                      {
                                          GPEntries = paymentCommands,
                                          TypeRequest = typeRequest
                                      };
            // One try surrounds the whole loop. An exception on one vendor skips the remaining
            // vendors, but the request is still returned.
            try
            {
                // Distinct calls EnableVendor once per vendor. For example, commands for vendors
                // A, A and B make two calls.
                foreach (var vendorId in paymentCommands.Select(x=>x.ERPVendorId).Distinct())
                {
                    SqlGpRepository.EnableVendor(vendorId);
                }
            }
            catch (Exception ex)
            {
                _telemetryPublisher.PublishErrorTelemetry("GenerateSyncPaymentsCommandRequestException", ex, "");
            }
            
            return generateRequest;
        }

        /// <summary>
        /// Compares company database names with string ==, which is ordinal and case-sensitive. The
        /// filter is lazy and runs when the caller enumerates it.
        /// </summary>
        private IEnumerable<PaymentBatchSelection> GetSelectedBatchesForCurrentGpContext()
        {
            return _paymentBatchSelectionContext.SelectedBatchNames
                .Where(x => x.GpCompanyDbName == GpConnectionContextData.CompanyDbName);
        }
    }
}
