/*
 * Payments variant of the GP sync preview poller, which relies entirely on the shared polling
 * flow. It reports no Melvivex-side documents and no payables to load or count. Its only own
 * behaviour is sending a completion message typed by the payments interface.
 */
using System;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Adapter.Shared.Logging;
using Melvivex.Shadow.Adapter.Shared.Services;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.DataContract;
using Melvivex.Shadow.Core.Shadow.Services;
using Melvivex.Shadow.Core.Shadow.Services.Polling;
using Melvivex.Shadow.Dynamics.Repositories;
using System.Diagnostics.CodeAnalysis;
using Melvivex.ContextData;
using Melvivex.Shadow.Dynamics.PollingService;

namespace Melvivex.Shadow.Dynamics.PollingService
{
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
    public class PaymentsSyncPreviewPollingService : GpSyncPreviewPollingService, IPaymentsSyncPreviewPollingService
    {
        private readonly IMessenger _messenger;

        #region Constructor

        public PaymentsSyncPreviewPollingService(
            IMessenger messenger,
            ISyncFilterSettingsService settingsService,
            SharedTelemetryPublisher telemetryPublisher,
            IGPConnectionContextData gpConnectionContextData,
            IAccountingPackagePollingService accountingPackagePollingService)
            : base(messenger, SyncOptions.PollOptionGroupingDictionary[SyncOptionsEnum.Payment], settingsService, gpConnectionContextData, telemetryPublisher, accountingPackagePollingService)
        {
            messenger.RequireNotNull(() => messenger);
            _messenger = messenger;
        }

        /// <summary>
        /// Returns a new SyncPreviewInfo with every property left at its default, so there is no
        /// Melvivex-side count or total for payments.
        /// </summary>
        protected override SyncPreviewInfo GetEligibleMelvivexDocuments()
        {
            return new SyncPreviewInfo();
        }

        /// <summary>
        /// Empty, so nothing is written to the queue for payments.
        /// </summary>
        protected override void LoadOpenPayablesFromMelvivex()
        {
        }

        public override int GetEligibleMelvivexPayablesCount()
        {
            // Always zero, in line with the empty load above.
            return 0;
        }

        #endregion

        /// <summary>
        /// It has no initializer and the constructor never sets it, so it is always null for this
        /// service.
        /// </summary>
        protected override Type MelvivexDocumentType { get; }

        protected override void SendCompletionMessage(int totalRecordsCount)
        {
            // The message is typed by the payments interface, so it reaches only recipients of
            // that message type.
            _messenger.Send(new CompletionMessage<IPaymentsSyncPreviewPollingService, int>(totalRecordsCount));
        }
    }
}
