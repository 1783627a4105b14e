/*
 * Runs a GP sync for the selected option on each company that PerformActionOnAllCompanies visits,
 * then shows the result. For each company it sends email filter telemetry, opens a sync session,
 * runs the sync, requests the status of active sync requests, processes the bulk response and
 * closes the session. It records the resulting request id together with the company's name and
 * database. One GPBulkSyncRequestContext is shared by all companies. An incomplete sync may be
 * resent through the messenger, while a timeout only alerts the user.
 */
namespace Melvivex.Shadow.Dynamics.SyncAdapters {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using GalaSoft.MvvmLight.Messaging;
    using DORSANO.Sync.Contracts;
    using ContextData;
    using Core.Services;
    using Core.Shadow;
    using Core.Shadow.BusEvents;
    using RalveVio.Core.CodeContracts;
    using Core.Shadow.Managers;
    using Core.Shadow.ViewModels;
    using Domain;
    using Melvivex.Extensions;
    using Handlers;
    using Melvivex.Logging;
    using Logging.MessageBodies;
    using Repositories;
    using Shadow.BusEvents;
    using ViewModels;
    using Adapter.GP.ViewModels;
    using Adapter.DynamicsGP.Properties;
    using BusEvents;
    using EventMessages;

    public class GPSyncAdapter : ISyncAdapter {
        private readonly IMessenger _messenger;
        private readonly GPSettingsContext _gpAccountingPackageContext;
        private readonly IGPConnectionContextData _gpConnectionContextData;
        private readonly IVpLogOnManager _vpLogOnManager;
        private readonly ISyncRunner _syncStarter;
        private readonly IBulkResponseHandler _bulkResponseHandler;
        private readonly ISyncRequestFinder _syncRequestFinder;
        private readonly ISyncAgentRetryChecker _syncAgentRetryChecker;
        private readonly ISqlGPRepository _sqlGpRepository;
        private readonly ISyncAgentContext _syncAgentContext;
        private readonly GpTelemetryPublisher _telemetryPublisher;

        public GPSyncAdapter(
            IMessenger messenger,
            ISqlGPRepository sqlGpRepository,
            ISyncAgentContext syncAgentContext,
            GPSettingsContext gpSettingsContext,
            IGPConnectionContextData gpConnectionContextData,
            IVpLogOnManager vpLogOnManager,
            ISyncRunner syncStarter,
            IBulkResponseHandler bulkResponseHandler,
            ISyncRequestFinder syncRequestFinder,
            GpTelemetryPublisher telemetryPublisher,
            ISyncAgentRetryChecker syncAgentRetryChecker) {
            _messenger = messenger;
            _sqlGpRepository = sqlGpRepository;
            _syncAgentContext = syncAgentContext;
            _gpAccountingPackageContext = gpSettingsContext;
            _gpConnectionContextData = gpConnectionContextData;
            _vpLogOnManager = vpLogOnManager;
            _syncStarter = syncStarter;
            _bulkResponseHandler = bulkResponseHandler;
            _telemetryPublisher = telemetryPublisher;
            _syncRequestFinder = syncRequestFinder;
            _syncAgentRetryChecker = syncAgentRetryChecker;
        }

        public AccountingPackageType AccountingPackage {
            get { return AccountingPackageType.GP; }
        }

        /// <summary>
        /// All four conditions must hold: settings are present, the log-on manager reports a
        /// connection, no exit has been requested, and a current company database name is set.
        /// </summary>
        public bool CanSync {
            get {
                return _gpAccountingPackageContext != null
                       && _vpLogOnManager.IsConnected
                       && !_syncAgentContext.IsExitRequested
                       && _gpConnectionContextData.CompanyDbName.IsNotEmpty();
            }
        }

        public void Sync(SyncOption selectedOption) {
            selectedOption.RequireNotNull("selectedOption");

            // Set inside the per-company callback, so the retry message can name the company
            // database that was current when the sync stopped.
            string companyDbName = null;

            // The same context goes to each company's sync in turn. The retry path reads
            // CurrentOption and SyncRequestId from whatever state it was left in.
            var syncRequestContext = new GPBulkSyncRequestContext();
            var syncRequestsMetadata = new List<SyncRequestMetadata>();

            try
            {
                _gpConnectionContextData.PerformActionOnAllCompanies(() =>
                {
                    companyDbName = _gpConnectionContextData.CompanyDbName;
                    var syncRequestId = SyncGpCompany(selectedOption, syncRequestContext);
                    syncRequestsMetadata.Add(new SyncRequestMetadata
                    {
                        SyncRequestId = syncRequestId,
                        GpCompanyName = _gpConnectionContextData.CompanyName,
                        GpCompanyDbName = companyDbName
                    });
                });
                // Reached only if no company threw SyncNotFinishedException or TimeoutException.
                // Any other exception propagates to the caller, and no results are shown.
                DisplaySyncResults(syncRequestsMetadata);
            }
            catch (SyncNotFinishedException ex) {
                _telemetryPublisher.PublishErrorTelemetry("SyncIncompleteException", ex, "");
                // The retry checker decides from the shared context. A retry is not run here; it
                // is handed off as a ResentSyncRequestMessage.
                if (_syncAgentRetryChecker.SyncAgentNeedsToRetry(syncRequestContext))
                {
                    _messenger.Send(new ResentSyncRequestMessage
                    {
                        SyncOption = syncRequestContext.CurrentOption,
                        SyncRequestId = syncRequestContext.SyncRequestId,
                        CompanyDbName = companyDbName                        
                    });
                }
                else {
                    NotificationManager.Alert(Resources.SyncMelvivexProcessingDataGeneric, "OK");
                }
            }
            catch (TimeoutException ex)
            {
                // Timeouts are never retried. They produce telemetry and the same generic alert as
                // a sync that cannot be retried.
                _telemetryPublisher.PublishErrorTelemetry("SyncTimedOutException", ex, "");
                NotificationManager.Alert(Resources.SyncMelvivexProcessingDataGeneric, "OK");
            }
        }

        private int SyncGpCompany(SyncOption selectedOption, GPBulkSyncRequestContext syncRequestContext) {
            // Telemetry runs before the session opens and catches its own exceptions, so a
            // telemetry failure cannot stop the sync.
            SendEmailStastisticTelemetry(selectedOption);

            var syncSession = _sqlGpRepository.OpenSyncSession(MelvivexContext.Instance.SignedInUser);

            _syncStarter.RunSync(selectedOption, syncRequestContext);

            // Status is requested for the active sync requests found with the GetStatus code, and
            // then the bulk response is processed from the shared context.
            _syncRequestFinder.RequestStatus(_syncRequestFinder.FindActiveSyncRequests(RestApiCode.GetStatus));
            _bulkResponseHandler.ProcessBulkSyncResponse(syncRequestContext);

            // Uses the id returned when the session was opened, for the same signed-in user.
            _sqlGpRepository.CloseSyncSession(MelvivexContext.Instance.SignedInUser, syncSession.SyncSessionId);

            // Read after the response is processed, so it is whatever RunSync and the handler
            // stored in the shared context.
            return syncRequestContext.SyncRequestId;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Telemetry should never prevent sync success")]
        private void SendEmailStastisticTelemetry(SyncOption selectedOption) {
            try {
                // Example: AccountsReceivable stays AccountsReceivable, and every other option is
                // counted as AccountsPayable. The message body still reports the unmapped
                // CurrentOption name.
                var syncOption = selectedOption.CurrentOption == SyncOptionsEnum.AccountsReceivable
                    ? SyncOptionsEnum.AccountsReceivable
                    : SyncOptionsEnum.AccountsPayable;

                var syncFilterStats = _sqlGpRepository.GetSyncFilterTelemetryData(syncOption);
                var messageBody = new SyncFilterMessageBody {
                    SyncOption = selectedOption.CurrentOption.ToString(),
                    Data = new Dictionary<string, object> {
                                    {"TotalEligible", syncFilterStats.TotalEligible},
                                    {"TotalSelected", syncFilterStats.TotalSelected},
                                    {"TotalDocEnabled", syncFilterStats.TotalDocEnabled},
                                    {"TotalSelectedWithSingleEmail", syncFilterStats.TotalSelectedWithSingleEmail},
                                    {"TotalSelectedWithMultipleEmails", syncFilterStats.TotalSelectedWithMultipleEmails},
                                    {"TotalNotSelectedWithSingleEmail", syncFilterStats.TotalNotSelectedWithSingleEmail},
                                    {"TotalNotSelectedWithMultipleEmails", syncFilterStats.TotalNotSelectedWithMultipleEmails}
                                }
                };
                _telemetryPublisher.PublishSingleValueTelemetryMessage("SyncFilterStats", messageBody);
            }
            catch (Exception ex)
            {                
                // Any exception from the repository or the publisher is reported only as error
                // telemetry.
                _telemetryPublisher.PublishErrorTelemetry("SendEmailStatisticsTelemetryException", ex, "");
            }
        }

        private void DisplaySyncResults(IEnumerable<SyncRequestMetadata> metadata)
        {
            var viewModel = ViewModelFactory.GPSyncFinished(metadata);
            // IsSyncFinished decides whether the finished view model opens through the messenger
            // or the user gets a plain alert with the summary text.
            if (viewModel.IsSyncFinished)
            {
                _messenger.Send(new InvokeViewModelMessage(viewModel));
            }
            else
            {
                NotificationManager.Alert(viewModel.SyncFinishedSummaryText, "OK");
            }
        }
    }
}
