/*
 * Builds the GP sync-results screen. PopulateGPSyncResults runs a per-company repository query
 * through PerformActionOnAllCompanies and merges the results into one cross-company list for the
 * grid. It then derives the never-synced, finished and processing-error flags from the collected
 * metadata and picks the header, summary texts and overlay from those flags. When every collected
 * run is complete, it also publishes the metadata and the displayed rows as telemetry. Two
 * commands complete the screen: one opens a result file for a row, the other asks the messenger
 * for the next payables view depending on the user's permission.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Castle.Core.Internal;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Adapter.DynamicsGP.Properties;
using Melvivex.Shadow.BusEvents;
using Melvivex.Shadow.CommonUI.ViewModels;
using Melvivex.Shadow.CommonUI.Wpf;
using Melvivex.ContextData;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Services;
using Melvivex.Shadow.Dynamics;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Extensions;
using Melvivex.Shadow.Dynamics.Logging;
using Melvivex.Shadow.Dynamics.Logging.MessageBodies;
using Melvivex.Shadow.Dynamics.Repositories;
using Melvivex.Shadow.Dynamics.SyncAdapters;
using Melvivex.Shadow.Dynamics.Utilities;
using Melvivex.Extensions;
using Melvivex.Logging;

namespace Melvivex.Shadow.Adapter.GP.ViewModels
{
    public class GPSyncResultViewModel : ExtendedViewModelBase
    {
        #region Private Fields

        /// <summary>
        /// Request id sent to the repository in place of a per-company request id when no
        /// SyncRequestsMetadata was supplied.
        /// </summary>
        private const int NeverSyncedIdentifier = -1;
        private readonly GpTelemetryPublisher _telemetryPublisher;
        private readonly IMelvivexContext _melvivexContext;
        private readonly ISqlGPRepository _sqlGpRepository;
        private readonly IGPConnectionContextData _gpConnectionContextData;
        private ObservableCollection<SyncResultInfo> _gpSyncResults;
        /// <summary>
        /// Holds one entry per company whose metadata was found and is rebuilt on every query; all
        /// status flags and summary texts are derived from it.
        /// </summary>
        private List<SyncResultMetadata> _syncResultsMetadata;
        /// <summary>
        /// Cross-company totals, materialized once so the grid rows and the summary sums read the
        /// same list.
        /// </summary>
        private IEnumerable<GPSyncResult> _aggregateSyncResults;
        private bool _isSyncFinished;
        private bool _hasDataProcessingError;
        private string _syncFinishedSummaryText;
        private string _syncTimeFinishedSummaryText;
        private Visibility _syncResultsOverlayVisibility;

        #endregion Private Fields

        #region Public Properties

        public override string ConfirmExitMessage { get { return Resources.ConfirmExit; } }

        public ObservableCollection<SyncResultInfo> GpSyncResults
        {
            get { return _gpSyncResults; }
            set
            {
                // Skips only when the same instance is assigned; QueryRepositoriesForSyncResults
                // always builds a new collection, so each refresh notifies the view.
                if (ReferenceEquals(_gpSyncResults, value)) return;
                _gpSyncResults = value;
                RaisePropertyChanged(() => GpSyncResults);
            }
        }

        public bool IsSyncFinished
        {
            get { return _isSyncFinished; }
            set
            {
                _isSyncFinished = value;
                RaisePropertyChanged(() => IsSyncFinished);
            }
        }

        /// <summary>
        /// Plain auto-property with no notification of its own; SetSyncResultStatuses raises the
        /// header change after assigning it.
        /// </summary>
        public bool HasNeverSynced { get; set; }

        public bool HasDataProcessingError
        {
            get { return _hasDataProcessingError; }
            set
            {
                _hasDataProcessingError = value;
                RaisePropertyChanged(() => HasDataProcessingError);
            }
        }

        public RelayCommand<string> OpenFileCommand { get; private set; }

        public ICommand InboundPayablesCommand { get; private set; }

        public string SyncFinishedSummaryText
        {
            get { return _syncFinishedSummaryText; }
            set
            {
                _syncFinishedSummaryText = value;
                RaisePropertyChanged(() => SyncFinishedSummaryText);
            }
        }

        public string SyncTimeFinishedSummaryText
        {
            get { return _syncTimeFinishedSummaryText; }
            set
            {
                _syncTimeFinishedSummaryText = value;
                RaisePropertyChanged(() => SyncTimeFinishedSummaryText);
            }
        }

        /// <summary>
        /// Precedence is never-synced, then finished, then error, then pending. Never-synced must
        /// be tested first because an empty metadata list also makes IsSyncFinished true.
        /// </summary>
        public string SyncFinishedHeaderText
        {
            get
            {
                if (HasNeverSynced)
                    return Resources.PleaseSyncFirst;

                if (IsSyncFinished)
                    return Resources.SyncSessionCompleteHeader;

                return HasDataProcessingError
                    ? Resources.SyncProcessErrorHeader
                    : Resources.SyncSessionPendingHeader;
            }
        }

        /// <summary>
        /// When left null, every company is queried with NeverSyncedIdentifier; when set, a company
        /// without a matching entry is skipped entirely.
        /// </summary>
        public IEnumerable<SyncRequestMetadata> SyncRequestsMetadata { get; set; }

        public Visibility SyncResultsOverlayVisibility
        {
            get { return _syncResultsOverlayVisibility; }
            set
            {
                _syncResultsOverlayVisibility = value;
                RaisePropertyChanged(() => SyncResultsOverlayVisibility);
            }
        }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// This constructor sets only InboundPayablesCommand, leaving the repository, context data,
        /// telemetry and OpenFileCommand null. PopulateGPSyncResults therefore needs the full
        /// constructor.
        /// </summary>
        [SuppressMessage("Microsoft.Usage",
            "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public GPSyncResultViewModel(IMessenger messenger)
            : base(messenger)
        {
            InboundPayablesCommand = new RelayCommand(OnInboundPayables);
        }

        public GPSyncResultViewModel(ISqlGPRepository sqlGpRepository, IGPConnectionContextData gpConnectionContextData,
            GpTelemetryPublisher telemetryPublisher, IMessenger messenger, IMelvivexContext melvivexContext)
            : this(messenger)
        {
            CodeContractExtensions.RequireNotNull(melvivexContext, "melvivexContext");

            _sqlGpRepository = sqlGpRepository;
            _telemetryPublisher = telemetryPublisher;
            _gpConnectionContextData = gpConnectionContextData;
            _melvivexContext = melvivexContext;

            OpenFileCommand = new RelayCommand<string>(OnOpenFile);
        }

        #endregion Constructors

        #region Public Methods

        public void PopulateGPSyncResults()
        {
            using (WithCursor.Wait())
            {
                QueryRepositoriesForSyncResults();
                SetSyncResultStatuses();

                // Never-synced overrides every other state: the overlay is shown and no summary
                // text is set.
                if (HasNeverSynced)
                {
                    SyncResultsOverlayVisibility = Visibility.Visible;
                    return;
                }

                SyncResultsOverlayVisibility = Visibility.Collapsed;

                // For a finished sync, the totals come from the aggregated results, and the
                // metadata plus the displayed rows go out as one telemetry message.
                if (IsSyncFinished)
                {
                    SetSyncFinishedSummaryTextBySyncResults(_aggregateSyncResults,
                        _syncResultsMetadata.GetMostRecentSyncTime());

                    var logMessageBody = new SyncResultsMessageBody
                    {
                        Metadata = _syncResultsMetadata,
                        SyncResults = GpSyncResults.ToList()
                    };

                    _telemetryPublisher.PublishSingleValueTelemetryMessage("SyncResultInfo", logMessageBody);

                    return;
                }

                if (HasDataProcessingError)
                {
                    SyncFinishedSummaryText = Resources.SyncDataProcessingError;
                    return;
                }

                // Reached only when metadata exists, so First() has an element; the pending text
                // uses the sync option of the first collected company only.
                SetSyncFinishedSummaryTextBySyncOption(_syncResultsMetadata.First().SyncOption);
            }
        }

        #endregion Public Methods

        #region Private Methods

        private void QueryRepositoriesForSyncResults()
        {
            var allSyncResults = new List<GPSyncResult>();
            _syncResultsMetadata = new List<SyncResultMetadata>();

            // The lambda appends to the shared local list and to _syncResultsMetadata, so both
            // accumulate across companies before aggregation.
            _gpConnectionContextData.PerformActionOnAllCompanies(() =>
            {
                QueryRepositoryForSyncResults(allSyncResults);
            });

            _aggregateSyncResults = allSyncResults.AggregateCrossCompanySyncResults().ToList();
            GpSyncResults = new ObservableCollection<SyncResultInfo>(_aggregateSyncResults.Select(ConvertToSyncResultInfo));
        }

        private void QueryRepositoryForSyncResults(ICollection<GPSyncResult> allSyncResults)
        {
            int gpSyncRequestId = NeverSyncedIdentifier;

            if (SyncRequestsMetadata != null)
            {
                // Matches on the context's current CompanyDbName; SingleOrDefault throws
                // InvalidOperationException if two request entries name the same database.
                SyncRequestMetadata requestMetadata = SyncRequestsMetadata.SingleOrDefault(x => x.GpCompanyDbName == _gpConnectionContextData.CompanyDbName);

                if (requestMetadata == null)
                    return;

                gpSyncRequestId = requestMetadata.SyncRequestId;
            }

            // Metadata is fetched for every queried company, but its result rows are added only
            // when it is completed. An incomplete run still counts toward the flags.
            var metadata = _sqlGpRepository.GetSyncResultMetadata(gpSyncRequestId);

            if (metadata == null)
                return;

            _syncResultsMetadata.Add(metadata);

            if (metadata.IsCompleted)
                allSyncResults.AddRange(_sqlGpRepository.GetSyncResultSummary(metadata.Id));
        }

        private void SetSyncResultStatuses()
        {
            // Order matters. This must be assigned before the header notification below, since
            // that change event is what makes bindings re-read the header.
            HasNeverSynced = _syncResultsMetadata.IsNullOrEmpty();
            // Matching uses string.Contains, which is ordinal and case-sensitive, so a status of
            // "load error" sets the flag while "Error" does not.
            string[] exceptionStrings = { "failed", "error", "exception" };
            HasDataProcessingError = _syncResultsMetadata.Select(x => x.Status).Any(x => exceptionStrings.Any(x.Contains));
            // All returns true on an empty list, which is why callers test HasNeverSynced before
            // IsSyncFinished.
            IsSyncFinished = _syncResultsMetadata.All(x => x.IsCompleted);
            RaisePropertyChanged(() => SyncFinishedHeaderText);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
        private void SetSyncFinishedSummaryTextBySyncResults(IEnumerable<GPSyncResult> gpSyncResults, DateTime syncBegin)
        {
            // Sums run over the aggregated rows. For example, rows of 8 success, 2 failed, 10
            // total and 5 success, 0 failed, 5 total are passed to the template as success 13,
            // total 15 and failed 2.
            int total = gpSyncResults.Sum(x => x.Total);
            int success = gpSyncResults.Sum(x => x.Success);
            int failed = gpSyncResults.Sum(x => x.Failed);

            SyncFinishedSummaryText = string.Format(Resources.SyncFinishedTemplate, success, total, failed);
            // The time is converted to local time before formatting. The short time string is
            // lower-cased, so 3:05 PM becomes 3:05 pm, while the date uses a fixed month/day/year
            // pattern.
            SyncTimeFinishedSummaryText = string.Format(Resources.SyncTimeFinishedTemplate, syncBegin.ToLocalTime().ToString("MM/dd/yyyy"), syncBegin.ToLocalTime().ToShortTimeString().ToLowerInvariant());
        }

        private void SetSyncFinishedSummaryTextBySyncOption(SyncOptionsEnum syncOption)
        {
            // The three named options get a text that includes the option's description; any other
            // option gets the generic processing text.
            switch (syncOption)
            {
                case SyncOptionsEnum.One:
                case SyncOptionsEnum.Two:
                case SyncOptionsEnum.Three:
                    SyncFinishedSummaryText = string.Format(Resources.SyncMelvivexProcessingYourData,
                        syncOption.GetDescription());
                    break;
                default:
                    SyncFinishedSummaryText = Resources.SyncMelvivexProcessingDataGeneric;
                    break;
            }
        }

        private SyncResultInfo ConvertToSyncResultInfo(GPSyncResult gpSyncResult)
        {
            // Maps enum values to display strings for the grid and copies both file links through
            // for OpenFileCommand.
            return new SyncResultInfo
            {
                Direction = EnumUtility.ToDescription(gpSyncResult.Direction),
                SyncType = SyncEntityTypeToDisplayStringDictionary.Instance[gpSyncResult.SyncType],
                Total = gpSyncResult.Total,
                Success = gpSyncResult.Success,
                Failed = gpSyncResult.Failed,
                PayloadLink = gpSyncResult.PayloadLink,
                ProcessedFileLink = gpSyncResult.ProcessedFileLink
            };
        }

        /// <summary>
        /// Null or empty paths are ignored. An existing file is handed to Process.Start, and a
        /// missing one produces an alert that includes the path.
        /// </summary>
        private void OnOpenFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                return;

            if (File.Exists(filePath))
            {
                Process.Start(new ProcessStartInfo(filePath));
            }
            else
            {
                NotificationManager.Alert($"Cannot find the file specified: {filePath}", "OK");
            }
        }

        private void OnInboundPayables()
        {
            // Users with payables permission go straight to the inbound payables view; all others
            // are sent to the ready-to-sync view with SyncOptionsEnum.One.
            if (_melvivexContext.HasSyncPayablesPermissions)
                MessengerInstance.Send(new InvokeViewModelMessage(ViewModelFactory.SyncInboundPayable()));
            else
                MessengerInstance.Send(new InvokeViewModelMessage(
                    ViewModelFactory.GpReadyToSync(SyncOptionsEnum.One)));
        }

        #endregion Private Methods
    }
}
