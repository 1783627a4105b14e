/*
 * Payables variant of the GP sync preview poller. For the preview it asks Melvivex for payments
 * within a day window and drops the ones already recorded as imported. It then counts and totals
 * what is left. It also loads open vendor invoices from Melvivex into the GP queue and skips any
 * already queued. Both lookups take their window from a per-entity checkpoint token that is
 * clamped to a floor date.
 */
using System;
using Melvivex.Shadow.Core.Extensions;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Adapter.Shared.Logging;
using Melvivex.Shadow.Adapter.Shared.Services;
using Melvivex.Shadow.Adapter.Shared.MelvivexDataAccess;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.DataContract;
using Melvivex.Shadow.Core.Shadow.DataInterface;
using Melvivex.Shadow.Core.Shadow.Services;
using Melvivex.Shadow.Core.Shadow.Services.Polling;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Repositories;
using RalveVio.Core.VpAuth;
using static Melvivex.Shadow.Adapter.DynamicsGP.Properties.Resources;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Melvivex.ContextData;
using Melvivex.Extensions;
using Melvivex.Shadow.Dynamics.PollingService;
using static System.DateTime;

namespace Melvivex.Shadow.Dynamics.PollingService
{
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
    public class PayablesSyncPreviewPollingService : GpSyncPreviewPollingService, IPayablesSyncPreviewPollingService
    {
        /// <summary>
        /// Static readonly, so it is fixed from DateTime.Now when the type is first used and does
        /// not move forward while the process keeps running.
        /// </summary>
        static readonly DateTime OldestPayableDate = DateTime.Now.SubtractDays(60);

        private readonly IMessenger _messenger;
        private readonly IPaymentClient _paymentClient;
        private readonly ISqlGPRepository _sqlGpRepository;
        private readonly IGPSettingsContext _gpSettingsContext;
        private readonly IVpSession _vpSession;
        private readonly IImportedPaymentTimestampService _importedPaymentTimestampService;
        private readonly IPayablesClient _payablesClient;

        #region Constructor

        public PayablesSyncPreviewPollingService(
            IMessenger messenger,
            IAccountingPackagePollingService accountingPackagePollingService,
            ISyncFilterSettingsService settingsService,
            IPaymentClient paymentClient,
            ISqlGPRepository sqlGpRepository,
            IGPSettingsContext gpSettingsContext,
            IGPConnectionContextData gpConnectionContextData,
            IVpSession vpSession,
            SharedTelemetryPublisher telemetryPublisher,
            IImportedPaymentTimestampService importedPaymentTimestampService,
            IPayablesClient payablesClient)
            : base(messenger, SyncOptions.PollOptionGroupingDictionary[SyncOptionsEnum.Payable], settingsService, gpConnectionContextData, telemetryPublisher, accountingPackagePollingService)
        {
            messenger.RequireNotNull(() => messenger);
            _messenger = messenger;
            _paymentClient = paymentClient;
            _sqlGpRepository = sqlGpRepository;
            _gpSettingsContext = gpSettingsContext;
            _vpSession = vpSession;
            _importedPaymentTimestampService = importedPaymentTimestampService;
            _payablesClient = payablesClient;
        }

        #endregion

        protected override Type MelvivexDocumentType => typeof(GPPayableCheck);

        protected override SyncPreviewInfo GetEligibleMelvivexDocuments()
        {
            // Only the count and total are overwritten below, so this preview always reports
            // IsDisabled = true and IsSuccess = true.
            var resultInfo = new SyncPreviewInfo { IsMonetary = true, NoOfRecords = 0, Total = 0.0M, IsDisabled = true, IsSuccess = true };
            // This is a day count, not a date, and it is passed as such to the payment client.
            var ds = GetDaysSinceLastCheckpoint<GPPayableCheck>();
            var response = _paymentClient.ListPayments(ds).Item;
            var payments = response.ToList();

            // Removes entries in place before the count and sum, so already-imported payments add
            // neither to NoOfRecords nor to Total.
            FilterAlreadyImportedPayments(payments);

            resultInfo.NoOfRecords = payments.Count();
            resultInfo.Total = payments.Sum(x => x.Amount);

            return resultInfo;
        }

        public override int GetEligibleMelvivexPayablesCount()
        {
            // Counts queued vendor invoices whose MelvivexId is still null.
            return _sqlGpRepository.QueryInQueueDomainItem<ErpInvoiceFromVendor>()
                .Count(x => x.MelvivexId == null);
        }

        protected override void LoadOpenPayablesFromMelvivex()
        {
            var ds = GetDaysSinceLastCheckpoint<ErpInvoiceFromVendor>();
            var response = _payablesClient.ListOpenPayables(ds).Item.ToList();
            // Every polled payable is written with IsValid = 1 and the resource text
            // PolledPayableReasonInvalid. An empty reference id stays empty, otherwise its first
            // two characters are dropped, so "C-1042" becomes "1042".
            var payables = response.Select(x => new VpInvoiceFromVendor
            {
                InvoiceNumber = x.InvoiceNumber,
                InvoiceAmount = x.InvoiceAmount,
                VendorName = x.VendorName,
                IsValid = 1,
                ReasonInvalid = PolledPayableReasonInvalid,
                DueDate = x.DueDate,
                AddressBookClientReferenceId = string.IsNullOrEmpty(x.AddressBookClientReferenceId)
                    ? string.Empty
                    : x.AddressBookClientReferenceId.Substring(2)//Remove the C- 
            }).ToList();

            // The stripped reference id is what gets compared, so the stripping above must happen
            // before this filter.
            FilterAlreadyImportedPayables(payables);

            // Insert and post-processing run only when something is new, so a poll where every
            // payable is a duplicate leaves the queue untouched.
            if (payables.Any())
            {
                _sqlGpRepository.InsertImportedQueueEntry(payables.ToArray());
                _sqlGpRepository.PostProcessPolledQueueEntry();
            }
        } 

        void FilterAlreadyImportedPayments(List<PaymentData> payments)
        {
           var alreadyImportedPayments = _importedPaymentTimestampService.GetSavedImportedPaymentIdentifiers();

            // A payment is dropped when any saved identifier's Id equals its SettlementId.
            payments.RemoveAll(x => alreadyImportedPayments.Any(aip =>  aip.Id == x.SettlementId));
        }

        void FilterAlreadyImportedPayables(List<VpInvoiceFromVendor> invoices)
        {
            invoices.RequireNotNull(() => invoices);
            var existingVpDbPayables = _sqlGpRepository.QueryInQueueDomainItem<VpInvoiceFromVendor>();
            // A payable is a duplicate only if both its reference id and its invoice number match
            // a queued row, so the same invoice number under a different reference id is kept.
            invoices.RemoveAll(x => existingVpDbPayables.Any(p => p.AddressBookClientReferenceId == x.AddressBookClientReferenceId && p.InvoiceNumber == x.InvoiceNumber ));
        }

        protected override void SendCompletionMessage(int totalRecordsCount)
        {
            // The message type is tied to the payables interface, so only recipients registered
            // for that message type receive this count.
            _messenger.Send(new CompletionMessage<IPayablesSyncPreviewPollingService, int>(totalRecordsCount));
        }

        /// <summary>
        /// Returns how many whole days lie between today at midnight and the later of the
        /// checkpoint and OldestPayableDate. For example, a checkpoint at midnight ten days ago
        /// gives 10, while a zero token is year 1 and falls back to the floor.
        /// </summary>
        int GetDaysSinceLastCheckpoint<T>() where T : ErpDomainBase, new()
        {
            // The token is scoped by company database, GP user, Melvivex session user and the
            // entity-type key looked up from T's name.
            var token = _sqlGpRepository.GetCheckpointToken(GpConnectionContextData.CompanyDbName, _gpSettingsContext.CurrentUser, _vpSession.UserName, new SyncEntityTypeDictionary()[typeof(T).Name]);
            // The stored token is read as a count of DateTime ticks.
            var checkpoint = new DateTime(token);
            var start = checkpoint > OldestPayableDate ? checkpoint : OldestPayableDate;
            // Today has no time of day but the floor does, so the floor case can come out one day
            // short of a whole-day span.
            var ds = (Today - start).Days;
            return ds;
        }

        SyncPreviewInfo IPayablesSyncPreviewPollingService.GetEligibleMelvivexDocumentsForCount()
        {
            // The explicit interface member exposes the base count-only preview through
            // IPayablesSyncPreviewPollingService.
            return GetEligibleMelvivexDocumentsForCount();
        }
    }
}
