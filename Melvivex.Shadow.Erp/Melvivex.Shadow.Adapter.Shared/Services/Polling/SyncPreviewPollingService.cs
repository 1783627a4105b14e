/*
 * Base for a sync preview that counts what would move in each direction and reports it over the
 * messenger. PollingAction handles the Melvivex side only when the connection allows syncing down
 * to the ERP: the subclass loads open payables, counts eligible documents and sends them as a
 * preview. It then asks the ERP polling service for one summary per preview type, sends each
 * summary, and publishes them together as telemetry. A completion message with the combined count
 * comes last. Subclasses supply the Melvivex document type, the loading, the counting and the
 * completion message.
 */
using System;
using System.Collections.Generic;
using Melvivex.Extensions;
using Melvivex.Shadow.Adapter.Shared.Logging;
using Melvivex.Shadow.Adapter.Shared.Logging.TelemetryMessageBodies;
using Melvivex.Shadow.Adapter.Shared.ViewModels;
using Melvivex.Shadow.Core.Shadow.ContextData;
using Melvivex.Shadow.Core.Shadow.DataContract;
using Melvivex.Shadow.Core.Shadow.DataInterface;
using Melvivex.Shadow.Core.Shadow.Services;

namespace Melvivex.Shadow.Adapter.Shared.Services.Polling
{
    public abstract class SyncPreviewPollingService : PollingServiceBase
    {
        private readonly GalaSoft.MvvmLight.Messaging.IMessenger _messenger;
        /// <summary>
        /// ERP entity types to preview. GetSummaryInfo makes one ERP query and one summary for
        /// each, in the set's enumeration order, which HashSet does not define.
        /// </summary>
        private readonly HashSet<Type> _previewTypes;
        private readonly SharedTelemetryPublisher _telemetryPublisher;
        private readonly IAccountingPackagePollingService _erpPollingService;
        private readonly IERPConnectionContextData _connectionContextData;

        /// <summary>
        /// telemetryPublisher goes to the base class and is also kept here for
        /// PublishSyncPreviewSummaryTelemetry.
        /// </summary>
        protected SyncPreviewPollingService(GalaSoft.MvvmLight.Messaging.IMessenger messenger, HashSet<Type> previewTypes, ISyncFilterSettingsService settingsService, SharedTelemetryPublisher telemetryPublisher,
            IERPConnectionContextData connectionContextData, IAccountingPackagePollingService accountingPackagePollingService)
            : base(telemetryPublisher, settingsService)
        {
            _messenger = messenger;
            _telemetryPublisher = telemetryPublisher;
            _connectionContextData = connectionContextData;
            _erpPollingService = accountingPackagePollingService;
            _previewTypes = previewTypes;
        }

        /// <summary>
        /// Public entry point that lets callers get the Melvivex-side count without running a full
        /// poll.
        /// </summary>
        public SyncPreviewInfo GetEligibleMelvivexDocumentsForCount()
        {
            // Unlike PollingAction, this neither checks CanSyncFromMelvivexDownToErp nor calls
            // LoadOpenPayablesFromMelvivex first. Its result depends only on the subclass's
            // GetEligibleMelvivexDocuments.
            return GetEligibleMelvivexDocuments();
        }

        public abstract int GetEligibleMelvivexPayablesCount();

        /// <summary>
        /// Melvivex documents are loaded and counted only when syncing down to the ERP is allowed.
        /// Otherwise their part of the total stays 0.
        /// </summary>
        protected override void PollingAction()
        {
            int melvivexPayablesCount = 0;
            // When false, LoadOpenPayablesFromMelvivex is not called and no Melvivex preview
            // message is sent.
            if (_connectionContextData.CanSyncFromMelvivexDownToErp)
            {
                LoadOpenPayablesFromMelvivex();
                SyncPreviewInfo syncPreviewInfo = GetEligibleMelvivexDocuments();
                melvivexPayablesCount += syncPreviewInfo.NoOfRecords;
                SendMelvivexDocumentsForPreview(syncPreviewInfo);
            }

            bool filterPayments = GetFilterPaymentsSetting();
            // GetSummaryInfo returns a filled list, so the three uses below share the same
            // summaries and the ERP is queried once per type.
            IEnumerable<SyncPreviewSummaryInfo> summaryInfos = GetSummaryInfo(filterPayments);
            SendSummaryInfoMessages(summaryInfos);
            PublishSyncPreviewSummaryTelemetry(summaryInfos);
            // Total equals the ERP count plus the Melvivex count. For example, ERP summaries of 3
            // and 5 plus 4 Melvivex payables report 12.
            SendCompletionMessage(GetErpRecordCount(summaryInfos) + melvivexPayablesCount);
        }

        protected override int PollingIntervalMilliseconds
        {
            get { return -1; }
        }
        protected abstract SyncPreviewInfo GetEligibleMelvivexDocuments();
        protected IEnumerable<SyncPreviewSummaryInfo> GetSummaryInfo(bool filterByMelvivexBatchId)
        {
            List<SyncPreviewSummaryInfo> summaryInfoItems = new List<SyncPreviewSummaryInfo>();
            foreach (Type syncType in _previewTypes)
            {
                SyncPreviewInfo syncPreviewInfo = _erpPollingService.GetPreviewInfo(syncType, filterByMelvivexBatchId);
                var summaryInfo = new SyncPreviewSummaryInfo(syncType, syncPreviewInfo);
                summaryInfoItems.Add(summaryInfo);
            }
            return summaryInfoItems;
        }

        protected bool GetFilterPaymentsSetting()
        {
            FilterSetting syncFilterSetting = SettingsService.GetFilterSettingByType(FilterSettingType.PaymentsOnly);
            // This setting's value is what GetSummaryInfo receives as filterByMelvivexBatchId. A
            // null setting from the service would throw NullReferenceException here.
            bool filterPayments = syncFilterSetting.SettingValue;

            return filterPayments;
        }

        protected void SendSummaryInfoMessages(IEnumerable<SyncPreviewSummaryInfo> summaryInfo)
        {
            // Each summary is sent as its own SyncPreviewSummaryInfo message.
            summaryInfo.ForEach(x => _messenger.Send(x));
        }

        protected void PublishSyncPreviewSummaryTelemetry(IEnumerable<SyncPreviewSummaryInfo> summaryInfo)
        {
            // Classification is the runtime subclass name, so telemetry from different preview
            // services can be told apart.
            SyncPreviewSummariesMessageBody previewSummariesMessageBody = new SyncPreviewSummariesMessageBody { Classification = GetType().Name };
            summaryInfo.ForEach(x => previewSummariesMessageBody.AddPreviewSummary(x));
            _telemetryPublisher.PublishSingleValueTelemetryMessage("SyncPreviewInfo", previewSummariesMessageBody);
        }

        protected int GetErpRecordCount(IEnumerable<SyncPreviewSummaryInfo> summaryInfo)
        {
            var erpRecordsCount = 0;
            // An ErpInvoiceFromVendor summary adds GetEligibleMelvivexPayablesCount() instead of
            // its own NoOfRecords, and the call repeats for each such summary. Example: a summary
            // of 3 and an ErpInvoiceFromVendor summary of 9, with the subclass reporting 2, give
            // 5.
            summaryInfo.ForEach(info => { erpRecordsCount += info.SyncType == typeof(ErpInvoiceFromVendor) ? GetEligibleMelvivexPayablesCount() : info.NoOfRecords; });
            return erpRecordsCount;
        }

        private void SendMelvivexDocumentsForPreview(SyncPreviewInfo previewInfo)
        {
            // Melvivex documents are sent with the subclass's document type so the UI shows them
            // next to the ERP types.
            _messenger.Send(new SyncPreviewSummaryInfo(MelvivexDocumentType, previewInfo));
        }
        protected abstract Type MelvivexDocumentType { get; }
        /// <summary>
        /// In PollingAction, called before GetEligibleMelvivexDocuments and only when syncing down
        /// is allowed.
        /// </summary>
        protected abstract void LoadOpenPayablesFromMelvivex();
        /// <summary>
        /// Receives the ERP count plus any Melvivex count as the last step of PollingAction.
        /// </summary>
        protected abstract void SendCompletionMessage(int totalRecordsCount);
    }
}
