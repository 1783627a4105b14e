using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Melvivex.ContextData;
using Melvivex.Shadow.Adapter.DynamicsGP.Properties;
using Melvivex.Shadow.Dynamics.Repositories;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Utility.Csv;

namespace Melvivex.Shadow.Dynamics.Processors
{
    /// <summary>
    /// Base processor: posts the validated queue rows of one sync request into GP, writes the
    /// per-record results to a CSV file in the archive folder and saves it as the request's
    /// artifact. T is the domain type whose queue it reads.
    /// </summary>
    public abstract class PayloadProcessor<T> : IPayloadProcessor<T> where T : class
    {
        private readonly ISqlGPRepository _sqlGpRepository;
        private readonly IGPSessionFactory _gpSessionFactory;
        private readonly ICsvExport _csvExport;
        private readonly ISyncAgentContext _syncAgentContext;
        private readonly ITimeProvider _timeProvider;
        private readonly IGPConnectionContextData _gpConnectionContextData;
        private readonly GPSettingsContext _gpSettingsContext;
        private readonly ILog _log;

        protected PayloadProcessor(ISqlGPRepository sqlGpRepository, IGPSessionFactory gpSessionFactory, ICsvExport csvExport, ISyncAgentContext syncAgentContext, ITimeProvider timeProvider, IGPConnectionContextData gpConnectionContextData, GPSettingsContext gpSettingsContext)
        {
            sqlGpRepository.RequireNotNull("sqlGpRepository");
            csvExport.RequireNotNull("csvExport");
            syncAgentContext.RequireNotNull("syncAgentContext");
            timeProvider.RequireNotNull("timeProvider");

            _sqlGpRepository = sqlGpRepository;
            _gpSessionFactory = gpSessionFactory;
            _csvExport = csvExport;
            _syncAgentContext = syncAgentContext;
            _timeProvider = timeProvider;
            _gpConnectionContextData = gpConnectionContextData;
            _gpSettingsContext = gpSettingsContext;
            _log = LogManager.GetLogger(GetType());
        }

        protected ISqlGPRepository SqlGpRepository
        {
            get { return _sqlGpRepository; }
        }

        protected IGPSessionFactory GPSessionFactory
        {
            get { return _gpSessionFactory; }
        }

        protected GPSettingsContext GpContext
        {
            get { return _gpSettingsContext; }
        }

        protected IGPConnectionContextData GpConnectionContextData
        {
            get { return _gpConnectionContextData; }
        }

        public string SupportedSyncType
        {
            get { return new SyncEntityTypeDictionary()[typeof(T).Name]; }
        }

        /// <summary>
        /// Posts the validated records of the request into GP and archives what became of them.
        /// </summary>
        protected abstract ProcessFromMelvivexResult ProcessValidatedRecords(int syncRequestId, bool isSyncToGp);

        /// <summary>
        /// The queue rows of the request that passed validation.
        /// </summary>
        protected abstract IEnumerable<T> RetrieveNewEntryFromQueue(int syncRequestId);

        /// <summary>
        /// A payload without records leaves nothing to post; only the empty result file is written.
        /// A failed record marks the sync as having errors.
        /// </summary>
        public void Process(int syncRequestId, bool hasData, bool isSyncToGp)
        {
            var result = hasData
                ? ProcessValidatedRecords(syncRequestId, isSyncToGp)
                : new ProcessFromMelvivexResult { IsSuccess = true, IsProcessSuccess = true, SyncRequestId = syncRequestId };

            _log.InfoFormat("Processed {0} for sync request {1}: success {2}", typeof(T).Name, syncRequestId, result.IsSuccess);

            if (!result.IsSuccess)
            {
                _syncAgentContext.HasErrors = true;
            }

            var outputPath = string.Format(Resources.ImportFromVpResultFileNameTemplate, GpContext.ArchivePath, _timeProvider.Now.ToString("yyyyMMdd_hhmmss"),
                GpConnectionContextData.CompanyDbName, new SyncRequestTypeToNameForFileDictionary()[typeof(T)], syncRequestId);
            _csvExport.Export((result.Results ?? Enumerable.Empty<object>()).Cast<object>().ToArray(), outputPath, "***No data processed.***");
            SqlGpRepository.SaveSyncRequestArtifacts(syncRequestId, GpContext.CurrentUser, Environment.MachineName, SupportedSyncType, outputPath, !result.IsProcessSuccess);
        }
    }
}
