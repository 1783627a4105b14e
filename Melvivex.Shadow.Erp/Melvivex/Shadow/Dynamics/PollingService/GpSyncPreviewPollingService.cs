/*
 * Base for GP sync preview pollers that replaces the inherited polling whenever syncing down to
 * the ERP is not allowed. In that case it runs the summary query once per company and merges the
 * results by type. It then sends the summaries as messages, publishes them as telemetry and ends
 * with a completion message carrying the ERP record count. Subclasses supply the completion
 * message and the Melvivex-side lookups that the shared base uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.ContextData;
using Melvivex.Extensions;
using Melvivex.Shadow.Adapter.Shared.Logging;
using Melvivex.Shadow.Adapter.Shared.Services;
using Melvivex.Shadow.Adapter.Shared.Services.Polling;
using Melvivex.Shadow.Adapter.Shared.ViewModels;
using Melvivex.Shadow.Core.Shadow.Services;
using Melvivex.Shadow.Dynamics.Extensions;
using RalveVio.Core.VpAuth;

namespace Melvivex.Shadow.Dynamics.PollingService
{
    public abstract class GpSyncPreviewPollingService : SyncPreviewPollingService
    {
        protected GpSyncPreviewPollingService(IMessenger messenger, HashSet<Type> previewTypes, ISyncFilterSettingsService settingsService, IGPConnectionContextData gpConnectionContextData, SharedTelemetryPublisher telemetryPublisher, IAccountingPackagePollingService erpPollingService) : base(messenger, previewTypes, settingsService, telemetryPublisher, gpConnectionContextData, erpPollingService)
        {
            GpConnectionContextData = gpConnectionContextData;
        }

        protected IGPConnectionContextData GpConnectionContextData { get; }

        protected override void PollingAction()
        {
            // When syncing down is allowed, the inherited pass runs unchanged and none of the
            // steps below run.
            if (GpConnectionContextData.CanSyncFromMelvivexDownToErp)
            {
                base.PollingAction();
                return;
            }

            // The order matters because the merged summaries feed the messages, the telemetry and
            // the record count, and the completion message must go out last.
            var summaryInfos = GetCumulativeSummaryInfoFromAllCompanies();

            SendSummaryInfoMessages(summaryInfos);

            PublishSyncPreviewSummaryTelemetry(summaryInfos);

            SendCompletionMessage(GetErpRecordCount(summaryInfos));
        }

        private IEnumerable<SyncPreviewSummaryInfo> GetCumulativeSummaryInfoFromAllCompanies()
        {
            // The setting is read once, outside the per-company callback, so every company is
            // queried with the same value.
            var filterPaymentsByMelvivexBatchIdSetting = GetFilterPaymentsSetting();

            var summaryInfos = GpConnectionContextData
                .GetResultsForAllCompanies(() => GetSummaryInfo(filterPaymentsByMelvivexBatchIdSetting));

            // The dictionary is keyed by type, so each type yields at most one merged summary
            // however many companies report it.
            var summaryInfoByType = new Dictionary<Type, SyncPreviewSummaryInfo>();

            summaryInfos.ForEach(summaryInfo => summaryInfo.AddSummaryInfoToDictionary(summaryInfoByType));

            return summaryInfoByType.Select(x => x.Value).ToList();
        }
    }
}
