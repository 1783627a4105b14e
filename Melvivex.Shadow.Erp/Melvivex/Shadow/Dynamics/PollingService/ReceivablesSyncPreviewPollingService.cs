/*
 * Receivables variant of the GP sync preview poller that previews customer payment receipts from
 * Melvivex not yet imported into GP. The start date comes from the stored checkpoint token,
 * clamped to a fixed floor date. Receipts from that date are fetched, those matching saved
 * imported-payment identifiers are dropped, and the rest are counted and totalled. Payables
 * loading is a no-op here, and completion goes out as a message typed by the receivables
 * interface.
 */
using System;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Api;
using Melvivex.Shadow.Adapter.Shared.Logging;
using Melvivex.Shadow.Adapter.Shared.Services;
using Melvivex.Shadow.Adapter.Shared.MelvivexDataAccess;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.DataContract;
using Melvivex.Shadow.Core.Shadow.Services;
using Melvivex.Shadow.Core.Shadow.Services.Polling;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Repositories;
using RalveVio.Core.VpAuth;
using System.Diagnostics.CodeAnalysis;
using Melvivex.ContextData;
using Melvivex.Shadow.Dynamics.PollingService;

namespace Melvivex.Shadow.Dynamics.PollingService
{
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
    public class ReceivablesSyncPreviewPollingService : GpSyncPreviewPollingService, IReceivablesSyncPreviewPollingService
    { 
        private readonly IMessenger _messenger;
        private readonly ISqlGPRepository _sqlGpRepository;
        private readonly IGPSettingsContext _gpSettingsContext;
        private readonly IVpSession _session;
        private readonly IPaymentReceiptClient _paymentReceiptClient;
        private readonly IImportedPaymentTimestampService _importedPaymentTimestampService;
        /// <summary>
        /// This floor means a zero or very old checkpoint never makes the fetch start earlier than
        /// this fixed date.
        /// </summary>
        static readonly DateTime OldestReceiptDate = new DateTime(2017, 1, 1, 1, 1, 1);

        #region Constructor

        public ReceivablesSyncPreviewPollingService(
            IMessenger messenger,
            IAccountingPackagePollingService accountingPackagePollingService,
            ISyncFilterSettingsService settingsService,
            ISqlGPRepository sqlGpRepository,
            IGPSettingsContext gpSettingsContext,
            IGPConnectionContextData gpConnectionContextData,
            IVpSession session,
            IPaymentReceiptClient paymentReceiptClient,
            SharedTelemetryPublisher telemetryPublisher,
            IImportedPaymentTimestampService importedPaymentTimestampService)
            : base(messenger, SyncOptions.PollOptionGroupingDictionary[SyncOptionsEnum.Receivable], settingsService, gpConnectionContextData, telemetryPublisher, accountingPackagePollingService)
        {
            messenger.RequireNotNull(() => messenger);
            _messenger = messenger;
            _sqlGpRepository = sqlGpRepository;
            _gpSettingsContext = gpSettingsContext;
            _session = session;
            _paymentReceiptClient = paymentReceiptClient;
            _importedPaymentTimestampService = importedPaymentTimestampService;
        }

        #endregion

        protected override Type MelvivexDocumentType => typeof(GPPaymentFromCustomer);

        protected override SyncPreviewInfo GetEligibleMelvivexDocuments()
        {
            // It starts disabled with zero count and total, and each of these is overwritten once
            // the receipts are fetched and filtered.
            var resultInfo = new SyncPreviewInfo { IsMonetary = true, NoOfRecords = 0, Total = 0.0M, IsDisabled = true, IsSuccess = true };

            // The token is scoped by company database, GP user, session user and the entity-type
            // key for GPPaymentFromCustomer.
            var token = _sqlGpRepository.GetCheckpointToken(GpConnectionContextData.CompanyDbName, _gpSettingsContext.CurrentUser, _session.UserName, new SyncEntityTypeDictionary()[typeof(GPPaymentFromCustomer).Name]);
            // The stored token is read as a count of DateTime ticks.
            var checkpoint = new DateTime(token);

            // A zero token is year 1, which is below the floor, so the floor is used. A checkpoint
            // later than the floor is used as it stands.
            var start = checkpoint > OldestReceiptDate ? checkpoint : OldestReceiptDate;
            // Unlike the payables side, this client takes an absolute start date rather than a day
            // count.
            var receipts = _paymentReceiptClient.GetPaymentReceipts(start).ToArray();
            
            var filteredReceipts = GetFilteredReceipts(receipts);
            
            resultInfo.NoOfRecords = filteredReceipts.Length;
            // A receipt with no remittance summary, or no paid amount, adds 0 to the total.
            resultInfo.Total = filteredReceipts.Sum(x => x.PayorRemittanceSummary?.Paid ?? 0);
            // Unlike the payables preview, this one is reported as enabled once the fetch and
            // filter complete.
            resultInfo.IsDisabled = false;

            return resultInfo;
        }

        PaymentReceiptResource[] GetFilteredReceipts(PaymentReceiptResource[] receipts)
        {
            var alreadyImportedPayments = _importedPaymentTimestampService.GetSavedImportedPaymentIdentifiers();
            
            // The filter keeps the fetched order and returns a new array, leaving the input as it
            // was.
            return receipts.Where(x => PaymentHasNotBeenImported(alreadyImportedPayments, x)).ToArray();
        }

        static bool PaymentHasNotBeenImported(ImportedPaymentIdentifier[] alreadyImportedPayments, PaymentReceiptResource x)
        {
            // A receipt counts as imported only when both the check number and the check date
            // match. A missing SentDate becomes default(DateTime), so it matches only identifiers
            // whose CheckDate is that same default value.
            return !alreadyImportedPayments.Any(aip => aip.CheckNumber == x.ReferenceNumber &&
                                                       aip.CheckDate == x.SentDate.GetValueOrDefault());
        }

        protected override void SendCompletionMessage(int totalRecordsCount)
        {
            // The message is typed by the receivables interface, so it reaches only recipients of
            // that message type.
            _messenger.Send(new CompletionMessage<IReceivablesSyncPreviewPollingService, int>(totalRecordsCount));
        }

        /// <summary>
        /// Empty, so receivables never queue payables.
        /// </summary>
        protected override void LoadOpenPayablesFromMelvivex()
        {
        }

        public override int GetEligibleMelvivexPayablesCount()
        {
            // Always zero, in line with the empty load above.
            return 0;
        }

        SyncPreviewInfo IReceivablesSyncPreviewPollingService.GetEligibleMelvivexDocumentsForCount()
        {
            // The explicit interface member exposes the base count-only preview through
            // IReceivablesSyncPreviewPollingService.
            return GetEligibleMelvivexDocumentsForCount();
        }
    }
}
