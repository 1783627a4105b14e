/*
 * Splits one bulk sync into request chunks and archives the entries sent to Melvivex.
 * GetRequestChunks runs the enabled request generators in the order set for the selected sync
 * option. Each generator appends entries to the current chunk until it reports that it is done,
 * and a fresh chunk starts whenever it is not. The room left in a chunk carries over from one
 * generator to the next, so several types can share a chunk. Entries from generators that sync
 * toward Melvivex are then written to CSV in the archive folder, recorded through the SQL
 * repository and logged.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using Melvivex.Shadow.Adapter.DynamicsGP.Properties;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Enums;
using Melvivex.Shadow.Dynamics.Extensions;
using Melvivex.Shadow.Dynamics.Handlers;
using Melvivex.Shadow.Dynamics.Handlers.RequestGenerators;
using Melvivex.Shadow.Dynamics.Repositories;
using Melvivex.Logging;
using RalveVio.Core.Log;
using RalveVio.Core.Utility.Csv;

namespace Melvivex.Shadow.Dynamics.SyncAdapters
{ 
    /// <summary>
    /// Plain holder of the GP company names and the sync request id.
    /// </summary>
    public class SyncRequestMetadata
    {
        public string GpCompanyDbName { get; set; }

        public string GpCompanyName { get; set; }

        public int SyncRequestId { get; set; }
    }

    public class SyncRequestProvider : ISyncRequestProvider
    {
        private readonly IDictionary<Type, ISyncRequestGenerator> _syncRequestGenerators;
        private readonly ITimeProvider _timeProvider;
        private readonly ICsvExport _csvExport;
        private readonly ISqlGPRepository _sqlGpRepository;
        private readonly log4net.ILog _log;
        private readonly GPSettingsContext _gpAccountingPackageContext;
        private readonly Melvivex.ContextData.IGPConnectionContextData _gpConnectionContextData;
        private readonly GpTelemetryPublisher _telemetryPublisher;

        public SyncRequestProvider(IEnumerable<ISyncRequestGenerator> syncRequestGenerators, 
            ITimeProvider timeProvider,
            ICsvExport csvExport,
            ISqlGPRepository sqlGpRepository,
            ILogManager logManager,
            GpTelemetryPublisher telemetryPublisher,
            Melvivex.ContextData.IGPConnectionContextData gpConnectionContextData,
            GPSettingsContext gpAccountingPackageContext)
        {
            logManager.RequireNotNull("logManager");

            _timeProvider = timeProvider;
            _csvExport = csvExport;
            _sqlGpRepository = sqlGpRepository;
            _telemetryPublisher = telemetryPublisher;
            _gpAccountingPackageContext = gpAccountingPackageContext;
            _gpConnectionContextData = gpConnectionContextData;

            _log = logManager.GetLogger(GetType());

            // Generators are keyed by sync type, so GetRequestChunks and LogSyncRequest can look
            // them up by the types listed for an option.
            _syncRequestGenerators = syncRequestGenerators.ToList().Map(SyncOptions.SupportedSyncTypes);
        }

        public List<request> GetRequestChunks(SyncOption selectedOption, GPBulkSyncRequestContext syncRequestContext)
        {
            selectedOption.RequireNotNull("selectedOption");
            syncRequestContext.RequireNotNull("syncRequestContext");

            var exported = new Dictionary<Type, IEnumerable<ErpDomainBase>>();

            // Indexing throws KeyNotFoundException when the selected option has no grouping,
            // before any chunk is built.
            var orderedGenerators = SyncOptionsRequestGeneratorGroupings.SyncOptionRequestGeneratorGroupingDictionary[selectedOption.CurrentOption];

            var requestChunks = new List<request>();
            var syncTypeRequests = new List<GPSyncTypeRequest>();

            var size = _gpAccountingPackageContext.RequestChunkSize;
            // The room left in the current chunk, given to every AppendToRequest call.
            var roomLeft = size;
            
            //new chunk
            var currentChunk = new request {
                requestCreationTime = _timeProvider.UtcNow,
                requestIdModifier = "1",
                organizationalUnit = _gpConnectionContextData.CompanyDbName,
                import = new requestImport(),
                export = new requestExport()
            };
            // The first chunk is added before any generator runs, so the result always holds at
            // least one chunk, which stays empty if every generator is disabled.
            requestChunks.Add(currentChunk);

            foreach (var syncRequestType in orderedGenerators)
            {
                var generator = _syncRequestGenerators[syncRequestType];

                if (generator.IsEnabled == false)
                {
                    continue;
                }

                // Earlier requests from this run are passed in, so a generator can see what came
                // before it.
                var syncTypeRequest = generator.GenerateSyncRequest(syncTypeRequests, syncRequestContext.SyncRequestId);

                syncTypeRequests.Add(syncTypeRequest);

                if (generator.SyncDirection == SyncDirection.ToMelvivex)
                {
                    // Dictionary.Add throws if the same ToMelvivex type appears twice in the
                    // grouping.
                    exported.Add(syncRequestType, syncTypeRequest.GPEntries);
                }

                var position = 0;
                while (true)
                {
                    int numSynced;
                    // position counts this type's entries already placed. With a chunk size of
                    // 100, if one generator places 30 and stops, roomLeft is 70 and the next
                    // generator starts in the same chunk. If that generator places 70 without
                    // stopping, position becomes 70, a new chunk with room 100 opens, and the same
                    // generator resumes from entry 70.
                    var stop = generator.AppendToRequest(currentChunk, syncTypeRequest.TypeRequest, position, roomLeft, out numSynced);

                    // Subtracted before the stop check, so the leftover room passes to the next
                    // generator.
                    roomLeft -= numSynced;

                    if (stop)
                    {
                        break;
                    }

                    position += numSynced;

                    //new chunk
                    roomLeft = size;
                    currentChunk = new request {
                        requestCreationTime = _timeProvider.UtcNow,
                        requestIdModifier = "1",
                        organizationalUnit = _gpConnectionContextData.CompanyDbName,
                        import = new requestImport(),
                        export = new requestExport()
                    };
                    requestChunks.Add(currentChunk);
                }
            }

            // Runs only after every chunk is built, and only ToMelvivex entries reach it.
            LogSyncRequest(exported, syncRequestContext);

            return requestChunks;
        }

        /// <summary>
        /// For each exported type, writes its entries to CSV, saves the file path with the user,
        /// machine, entity type and direction, and logs the count.
        /// </summary>
        private void LogSyncRequest(Dictionary<Type, IEnumerable<ErpDomainBase>> syncedGenerators, GPBulkSyncRequestContext syncRequestContext)
        {
            foreach (var syncedGeneratorType in syncedGenerators.Keys)
            {
                var syncedGenerator = _syncRequestGenerators[syncedGeneratorType];
                var handlingType = syncedGenerator.GetTypeHandled();

                // Generators reporting HandlingNoType get no file, no artifact record and no log
                // line.
                if (handlingType == typeof(HandlingNoType))
                {
                    continue;
                }

                var gpEntries = syncedGenerators[syncedGeneratorType].ToArray();
                var file = ExportRequestToCsvFile(handlingType, gpEntries, syncRequestContext.SyncRequestId);

                // file is an empty string when there were no entries or the archive folder could
                // not be created; the flag after it records whether any entries existed.
                _sqlGpRepository.SaveSyncRequestArtifacts(syncRequestContext.SyncRequestId,
                        _gpAccountingPackageContext.CurrentUser,
                        Environment.MachineName,
                        new SyncEntityTypeDictionary()[handlingType.Name],
                        syncedGenerator.SyncDirection,
                        file, gpEntries.Any(), false);
                // Appends "s" for any count other than 1, so counts of 0 and 2 both read as
                // plural.
                _log.InfoFormat("Request contains {0} {1}{2}.", 
                    gpEntries.Count(), 
                    handlingType.Name, 
                    gpEntries.Count() != 1 ? "s" : string.Empty);
            }
        }

        /// <summary>
        /// The name is built from the archive path, the current local time, the company database,
        /// the type's file name and the sync request id. Returns that path after writing, or an
        /// empty string when there is nothing to write or no archive folder.
        /// </summary>
        private string ExportRequestToCsvFile(Type syncRequestType, IEnumerable<ErpDomainBase> gpEntries, int syncRequestId)
        {
            //get destination file
            //make sure data folder exists
            //export to csv

            var fileName = string.Format(Resources.ExportToVpPayloadFileNameTemplate, 
                _gpAccountingPackageContext.ArchivePath, 
                _timeProvider.Now.ToString("yyyyMMdd_hhmmss"),
                _gpConnectionContextData.CompanyDbName, 
                new SyncRequestTypeToNameForFileDictionary()[syncRequestType], 
                syncRequestId);

            var entries = gpEntries as ErpDomainBase[] ?? gpEntries.ToArray();
            if (gpEntries == null || entries.Any() == false)
                return string.Empty;

            if (!TryCreateArchiveDirectory())
                return string.Empty;

            _csvExport.Export(entries, fileName, "***No data exported.***");

            return fileName;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool TryCreateArchiveDirectory()
        {
            if (Directory.Exists(_gpAccountingPackageContext.ArchivePath) == true)
                return true;

            try
            {
                Directory.CreateDirectory(_gpAccountingPackageContext.ArchivePath);
                return true;
            }
            catch (Exception e)
            {
                _telemetryPublisher.PublishErrorTelemetry("SyncArchiveCreateDirectoryException",
                    e, "");
                return false;
            }
        }
    }
}
