/*
 * Imports a batch of records returned from Melvivex into the GP queue. A subclass supplies the
 * parsed item type T2 and four hooks, and the base class parses the XML with the injected parser
 * and then calls the hooks in a fixed order. Import runs PreprocessImportedItems, which has to
 * fill result.ImportedItems, then InsertIntoQueue with those pairs, and then stores the parser's
 * checkpoint token. PollPreviewInfo parses the same kind of payload but only filters and
 * summarizes it, through FilterImportItems and HydrateSyncPreviewInfo, and writes nothing. When
 * parsing fails, Import archives the raw payload and writes an error file instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using FluentValidation;
using FluentValidation.Results;
using log4net;
using Melvivex.Api;
using Melvivex.Shadow.Adapter.DynamicsGP.Properties;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.DataContract;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Enums;
using Melvivex.Shadow.Dynamics.Parsers;
using Melvivex.Shadow.Dynamics.Repositories;
using Melvivex.Shadow.Dynamics.Utilities;
using Melvivex.Shadow.Dynamics.Validator;
using Melvivex.ContextData;

namespace Melvivex.Shadow.Dynamics.Importers
{
    /// <summary>
    /// T1 is the GP domain entity. Its simple type name selects the sync entity type for
    /// checkpoints and artifacts, and the type itself picks the name part of error files; T2 is the
    /// item type the parser yields.
    /// </summary>
    public abstract class PayloadImporter<T1, T2> : IPayloadImporter<T1, T2>
        where T1 : ErpDomainBase
        where T2 : class
    {
        /// <summary>
        /// The parser
        /// </summary>
        private readonly IParser<T2> _parser;

        /// <summary>
        /// The sql GP repository.
        /// </summary>
        private readonly ISqlGPRepository _sqlGpRepository;

        private readonly Validator.IValidationContext _validationContext;
        private readonly IValidatorFactory _validatorFactory;

        /// <summary>
        /// The file system wrapper.
        /// </summary>
        private readonly IFileSystemWrapper _fileSystemWrapper;

        /// <summary>
        /// The time provider.
        /// </summary>
        private readonly ITimeProvider _timeProvider;

        /// <summary>
        /// The gp context.
        /// </summary>
        private readonly IGPSettingsContext _gpSettingsContext;
        private readonly IGPConnectionContextData _gpConnectionContextData;

        /// <summary>The log.</summary>
        private readonly ILog _log;

        /// <summary>
        /// Must assign result.ImportedItems, because Import passes that property straight to
        /// InsertIntoQueue afterwards. A hook may set result.IsSuccess, but Import overwrites it
        /// with true on the success path.
        /// </summary>
        protected abstract void PreprocessImportedItems(int syncRequestId, IEnumerable<T2> rawPayload, ImportFromMelvivexResult<T2> result);

        /// <summary>
        /// Receives only items that already passed FilterImportItems, and its return value replaces
        /// the failure default built in PollPreviewInfo.
        /// </summary>
        protected abstract SyncPreviewInfo HydrateSyncPreviewInfo(IEnumerable<T2> relevantImportedItems);

        /// <summary>
        /// Filters out records to be imported.
        /// </summary>
        protected abstract T2[] FilterImportItems(IEnumerable<T2> rawPayload);

        /// <summary>
        /// Inserts the given list of records into the temporary table in GP.
        /// <see cref="InsertIntoQueue(int,System.Collections.Generic.IEnumerable{System.Collections.Generic.KeyValuePair{T2,FluentValidation.Results.ValidationResult}})"/>
        /// </summary>
        /// <param name="syncRequestId">The sync request identifier.</param>
        /// <param name="importedEntities">Entities that have been imported from VP and are ready to be inserted into GP's temporary database.</param>
        protected abstract void InsertIntoQueue(int syncRequestId, IEnumerable<KeyValuePair<T2, ValidationResult>> importedEntities);

        /// <summary>
        /// Initializes a new instance of the <see cref="PayloadImporter{T1,T2}"/> class.
        /// </summary>
        /// <param name="sqlGpRepository"> The SQL GP Repository. </param> 
        /// <param name="validatorFactory">
        /// The ValidatorFactory.
        /// </param>
        /// <param name="parser">
        /// The parser.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// One of the parameters is null.
        /// </exception>
        protected PayloadImporter(ISqlGPRepository sqlGpRepository,
            IValidatorFactory validatorFactory,
            IParser<T2> parser,
            ISyncAgentContext syncAgentContext,
            Validator.IValidationContext validationContext,
            IFileSystemWrapper fileSystemWrapper,
            ITimeProvider timeProvider,
            IGPConnectionContextData gpConnectionContextData,
            IGPSettingsContext gpSettingsContext)
        {
            CodeContractExtensions.RequireNotNull(sqlGpRepository, "sqlGpRepository");
            CodeContractExtensions.RequireNotNull(validatorFactory, "validatorFactory");
            CodeContractExtensions.RequireNotNull(parser, "parser");
            CodeContractExtensions.RequireNotNull(syncAgentContext, "syncAgentContext");
            CodeContractExtensions.RequireNotNull(validationContext, "validationContext");
            CodeContractExtensions.RequireNotNull(fileSystemWrapper, "fileSystemWrapper");
            CodeContractExtensions.RequireNotNull(timeProvider, "timeProvider");

            _sqlGpRepository = sqlGpRepository;
            _validatorFactory = validatorFactory;
            _validationContext = validationContext;
            _parser = parser;
            _gpConnectionContextData = gpConnectionContextData;
            _fileSystemWrapper = fileSystemWrapper;
            _timeProvider = timeProvider;
            _gpSettingsContext = gpSettingsContext;
            // The logger is named after the concrete subclass, so log entries show which importer
            // wrote them.
            _log = LogManager.GetLogger(GetType());
        }

        protected ISqlGPRepository SqlGpRepository
        {
            get { return _sqlGpRepository; }
        }

        protected IValidatorFactory ValidatorFactory
        {
            get { return _validatorFactory; }
        }

        protected Validator.IValidationContext ValidationContext
        {
            get { return _validationContext; }
        }

        protected IGPSettingsContext GpContext
        {
            get { return _gpSettingsContext; }
        }

        protected IGPConnectionContextData GpConnectionContextData
        {
            get { return _gpConnectionContextData; }
        }

        /// <summary>
        /// When the parser reports failure, no hook runs and a failed result is returned. Otherwise
        /// preprocessing, queue insert and checkpoint update run in that order. Because the
        /// checkpoint is written last, an exception from a hook or the insert leaves the stored
        /// checkpoint unchanged.
        /// </summary>
        public virtual ImportFromMelvivexResult<T2> Import(int syncRequestId, XmlReader reader, string payload, bool isSyncToGp)
        {
            var result = new ImportFromMelvivexResult<T2> { SyncRequestId = syncRequestId };

            var parsingResult = _parser.Parse(reader);
            if (!parsingResult.Success)
            {
                // The path recorded as the sync request artifact is the error file's path that
                // GenerateErrorFile returns, not the archived XML payload.
                result.IsSuccess = false;
                result.ErrorMessage = string.Format("Failed to parse payload from melvivex for sync request ID {0}!", syncRequestId);
                // write.File path
                string path = GenerateErrorFile(syncRequestId, result.ErrorMessage, payload);
                //Insert into SyncRequestArtifact table
                SqlGpRepository.SaveSyncRequestArtifacts(syncRequestId, GpContext.CurrentUser, Environment.MachineName, new SyncEntityTypeDictionary()[typeof(T1).Name], SyncDirection.FromMelvivex, path, true, true);
                return result;
            }
            // Fills result.ImportedItems, which InsertIntoQueue reads on the next line.
            PreprocessImportedItems(syncRequestId, parsingResult.Items, result);
            InsertIntoQueue(syncRequestId, result.ImportedItems);
            // Update Checkpoint Token in Sync Checkpoint Table
            _sqlGpRepository.UpdateSyncCheckpointToken(new SyncEntityTypeDictionary()[typeof(T1).Name], syncRequestId, parsingResult.Checkpoint);

            // Set after both hooks, so any IsSuccess value a hook assigned is replaced here.
            result.IsSuccess = true;

            return result;
        }

        public virtual SyncPreviewInfo PollPreviewInfo(XmlReader reader)
        {
            // These defaults are returned unchanged when parsing fails, so callers see IsSuccess
            // false and no record counts.
            SyncPreviewInfo result = new SyncPreviewInfo { IsSuccess = false, IsMonetary = true };

            var parsingResult = _parser.Parse(reader);
            if (!parsingResult.Success)
            {
                _log.Error("Failed to parse payload from melvivex for polling");
                return result;
            }

            // The payment importer shown here also applies this filter during preprocessing, so
            // its preview counts the same items that an import would queue.
            var relevantImportedItems = FilterImportItems(parsingResult.Items);

            result = HydrateSyncPreviewInfo(relevantImportedItems);

            return result;
        }

        /// <summary>
        /// Updates the checkpoint to be used for next sync attempt.
        /// </summary>
        /// <param name="syncRequestId">
        /// The sync request id.
        /// </param>
        /// <param name="checkpointToken">
        /// The checkpoint token.
        /// </param>
        protected void UpdateCheckpoint(int syncRequestId, long checkpointToken)
        {
            // Builds a new SyncEntityTypeDictionary on each call and looks up T1's simple type
            // name, for example "GPPaymentFromCustomer" for the payment importer.
            _sqlGpRepository.UpdateSyncCheckpointToken(new SyncEntityTypeDictionary()[typeof(T1).Name], syncRequestId, checkpointToken);
        }

        /// <summary>
        /// Writes two files under GpContext.ArchivePath: the raw payload as XML in a
        /// MelvivexResponse subfolder, and a short error text that points to that XML file. Returns
        /// the error file's path.
        /// </summary>
        private string GenerateErrorFile(int syncRequestId, string errorString, string payload)
        {
            //Get into File
            string dirPath = string.Format("{0}\\MelvivexResponse", GpContext.ArchivePath);
            // Created first so that the payload write below has a folder to go into.
            _fileSystemWrapper.CreateDirectory(dirPath);
            // The name is built only from the sync request ID and the company database name, for
            // example Melvivex_Response_42_{CompanyDbName}.xml. A later failure for the same
            // request and company therefore writes to the same path.
            string path = string.Format("{0}\\MelvivexResponse\\Melvivex_Response_{1}_{2}.xml", GpContext.ArchivePath, syncRequestId, this.GpConnectionContextData.CompanyDbName);
            _fileSystemWrapper.WriteFile(path, payload);

            //Error File and its content. 
            string errorMessage = string.Format("{0}{1}{2} Please open file {3} to see the data transmitted.", errorString, syncRequestId, Environment.NewLine, path);
            // The timestamp comes from the injected time provider and uses the format
            // yyyyMMdd_hhmmss, where hh is a 12-hour clock hour.
            string fileName = string.Format(Resources.ImportFromVpPayloadFileNameTemplate, GpContext.ArchivePath, _timeProvider.Now.ToString("yyyyMMdd_hhmmss"),
                this.GpConnectionContextData.CompanyDbName, new SyncRequestTypeToNameForFileDictionary()[typeof(T1)], syncRequestId);
            // Replaces everything from the last dot of the formatted name with _Error.csv, so a
            // name ending in Report.txt becomes Report_Error.csv. If the name has no dot,
            // LastIndexOf returns -1 and Substring throws.
            fileName = fileName.Substring(0, fileName.LastIndexOf('.')) + "_Error.csv";

            _fileSystemWrapper.WriteFile(fileName, errorMessage);
            return fileName;
        }
    }
}
