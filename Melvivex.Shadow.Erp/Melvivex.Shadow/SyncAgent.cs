namespace Melvivex.Shadow
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using GalaSoft.MvvmLight.Messaging;
    using DORSANO.Sync.Contracts;
    using log4net;
    using Melvivex.Shadow.BusEvents;
    using Melvivex.Shadow.Core.Shadow.Logging;
    using Melvivex.Shadow.Core.Shadow.Logging.MessageBodies;
    using RalveVio.Core.CodeContracts;

    /// <summary>
    /// Main class of the sync agent.
    /// </summary>
    public class SyncAgent : ISyncAgent
    {
        private readonly ISyncAgentContext _context;
        private readonly IMessenger _messenger;
        private readonly ISyncAdapterFactory _adapterFactory;
        private readonly CoreTelemetryPublisher _telemetryPublisher;
        /// <summary>
        /// Holds per-package callbacks run by Initialize; each package can be registered only once.
        /// </summary>
        private readonly Dictionary<AccountingPackageType, Action> _packageLoadActions;

        private bool _hasInitialized;
        private ISyncAdapter _syncAdapter;
        private readonly ILog _log;

        /// <summary>
        /// Initializes a new instance of the <see cref="SyncAgent" /> class.
        /// </summary>
        /// <param name="context">Provides context about the current product environment.</param>
        /// <param name="messenger">The messaging bus.</param>
        /// <param name="adapterFactory">Gets the sync adapter</param>
        /// <param name="telemetryPublisher">Publishes telemetry events</param>
        public SyncAgent(
            ISyncAgentContext context,
            IMessenger messenger,
            ISyncAdapterFactory adapterFactory,
            CoreTelemetryPublisher telemetryPublisher)
        {
            this._context = context;
            this._messenger = messenger;
            this._adapterFactory = adapterFactory;
            this._telemetryPublisher = telemetryPublisher;
            this._packageLoadActions = new Dictionary<AccountingPackageType, Action>();
            this._log = LogManager.GetLogger(GetType());
        }

        /// <summary>
        /// Gets whether the product is capable of performing a sync.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance can sync; otherwise, <c>false</c>.
        /// </value>
        public bool CanSync => _hasInitialized && _syncAdapter != null && _syncAdapter.CanSync;

        /// <summary>
        /// Initializes the sync agent.
        /// </summary>
        public void Initialize()
        {
            if (!_hasInitialized)
            {
                // The package is read from the shared application context each time.
                var packageSpecified = _context.AccountingPackageTypeSpecified.ToString();

                this._log.DebugFormat("Detected package {0}.", packageSpecified);

                // Use AdapterFactory to resolve
                _syncAdapter = _adapterFactory.Resolve(_context.AccountingPackageTypeSpecified.ToString());

                _hasInitialized = true;
            }

            // Load the supported packages in checking
            if (this._packageLoadActions.ContainsKey(this._context.AccountingPackageTypeSpecified))
            {
                var action = this._packageLoadActions[this._context.AccountingPackageTypeSpecified];

                action?.Invoke();
            }
        }

        /// <summary>
        /// Executes a sync.
        /// </summary>
        /// <param name="selectedOption">The selected option.</param>
        public void Sync(SyncOption selectedOption)
        {
            // Throws unless Initialize has run and the adapter reports it can sync.
            Check.Requires<InvalidOperationException>(CanSync);

            // Send a notification of the start
            this._messenger.Send(new ActionInProgressMessage("Sync Started"));
            _telemetryPublisher.PublishSingleValueTelemetryMessage(
                "SyncAgent.Sync",
                new SyncMessageBody()
                {
                    EventName = "Start",
                    SyncType = selectedOption
                });

            // Use adapterFactory to resolve the correct type
            var syncAdapter = this._adapterFactory.Resolve(_context.AccountingPackageTypeSpecified.ToString());

            // Measure execution time          
            var stopwatch = new Stopwatch();

            try
            {
                // Call Sync
                this._log.Info($"Adapter resolved and sync started. Sync type: {selectedOption}");
                stopwatch.Start();
                syncAdapter.Sync(selectedOption);
                // SyncCompleted is only sent when the adapter returns normally; exceptions still
                // reach the caller.
                _telemetryPublisher.PublishSingleValueTelemetryMessage(
                    "SyncCompleted",
                    new SyncCompletedMessageBody(
                        _context.IsSyncPendingCompletion,
                        _context.IsSyncCanceled,
                        _context.HasErrors,
                        selectedOption));

            }
            finally
            {
                // Set the appropriate properties
                this.ResetSyncContext();
                stopwatch.Stop();
                _telemetryPublisher.PublishSingleValueTelemetryMessage(
                    "SyncAgent.Sync",
                    new SyncMessageBody()
                    {
                        EventName = "Stop",
                        ElapsedMilliseconds = stopwatch.ElapsedMilliseconds,
                        SyncType = selectedOption
                    });

                // Release the adapter
                this._adapterFactory.Release(syncAdapter);

                // Send a notification of the stop     
                this._messenger.Send(new ActionStoppedMessage { Message = "Sync Completed" });
            }
        }

        /// <summary>
        /// Invalidates the sync agent initialization.
        /// </summary>
        public void ResetInitialized() => _hasInitialized = false;

        public void Register(Action packageLoaded, AccountingPackageType accountingPackageType)
        {
            // Dictionary.Add throws if the package is already registered.
            this._packageLoadActions.Add(accountingPackageType, packageLoaded);
        }

        private void ResetSyncContext()
        {
            this._context.IsSyncPendingCompletion = false;
            this._context.HasErrors = false;
            this._context.SetIsSyncCanceled(false);
        }
    }
}
