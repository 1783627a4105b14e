/*
 * Runs on the schedule kept by PollingServiceBase. On each tick it asks the accounting-package
 * polling service for a preview of every supported poll type, keeps only the record count of each,
 * and sends the counts, keyed by type, through the MVVM Light messenger. The interval is computed
 * from sync settings every time the base class reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Adapter.Shared.Logging;
using Melvivex.Shadow.Adapter.Shared.Services;
using Melvivex.Shadow.Adapter.Shared.Services.Polling;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.Logging;
using Melvivex.Shadow.Core.Shadow.Services;
using Melvivex.Shadow.Core.Shadow.Services.Polling;
using Melvivex.Shadow.Dynamics.Repositories;

namespace Melvivex.Shadow.Dynamics.PollingService
{
    /// <summary>
    /// Counts, every polling interval, the GP records of each pollable type that wait to go up,
    /// and publishes the counts in a PollingResultMessage (sync menu badges, taskbar overlay).
    /// </summary>
    public class RecordsToSyncCountPollingService : PollingServiceBase, IRecordsToSyncCountPollingService
    {
        private readonly IMessenger _messenger;
        private readonly IAccountingPackagePollingService _accountingPackagePollingService;
        private readonly ISyncSettings _syncSettings;

        public RecordsToSyncCountPollingService(IMessenger messenger, IAccountingPackagePollingService accountingPackagePollingService, ISyncSettings syncSettings,
            SharedTelemetryPublisher telemetryPublisher, ISyncFilterSettingsService settingsService)
            : base(telemetryPublisher, settingsService)
        {
            _messenger = messenger;
            _accountingPackagePollingService = accountingPackagePollingService;
            _syncSettings = syncSettings;
        }

        protected override int PollingIntervalMilliseconds
        {
            // Converts minutes to milliseconds and truncates the result to int. For example, 5
            // minutes gives 300000. A setting above about 35791 minutes exceeds the range of int.
            get { return (int)TimeSpan.FromMinutes(_syncSettings.PollingIntervalInMinutes).TotalMilliseconds; }
        }

        protected override void PollingAction()
        {
            // ToDictionary throws if SupportedPollTypes lists the same type twice. Each preview is
            // requested with false, and only NoOfRecords is kept from it.
            IDictionary<Type, int> results = SyncOptions.SupportedPollTypes
                .ToDictionary(type => type, type => _accountingPackagePollingService.GetPreviewInfo(type, false).NoOfRecords);

            // A single message carries the counts for every type, so subscribers receive them all
            // together.
            _messenger.Send(new PollingResultMessage(results));
        }
    }
}
