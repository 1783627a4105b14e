/*
 * Runs one sync cycle against a remote bulk API: local import entities and export checkpoints are
 * packed into a single request, the batch the API accepts is tracked through a BatchDetail row,
 * and the XML results are parsed back into local deletes, status changes, error rows and exported
 * records. Each BatchDetail moves from GetStatus to GetResults to Complete across the polling
 * stages, and its SyncLog row is closed once it reaches Complete. Sync runs the stages in a fixed
 * order after loading _syncCapabilities, which every later step reads to decide which entity types
 * it touches. Each stage opens its own NHibernate session and transaction. Failures are reported
 * through telemetry and the shared HasErrors flag on the agent context.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using CommonServiceLocator;
using NHibernate;
using NHibernate.Criterion;
using Melvivex.Extensions;
using Melvivex.Shadow.ApiGateway;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.Logging.MessageBodies;
using Melvivex.Shadow.Edge.DataAccess;
using Melvivex.Shadow.Edge.Extensions;
using Melvivex.Shadow.Edge.ExportToEdgeTables;
using Melvivex.Shadow.Edge.Logging;
using Melvivex.Shadow.Edge.Properties;
using Melvivex.Shadow.Edge.Providers;
using Melvivex.Shadow.Edge.Xml;
using RalveVio.Telemetry;

namespace Melvivex.Shadow.Edge
{
    /// <summary>
    /// Holds per-run state in _syncCapabilities, so an instance must go through Sync before any
    /// private stage method reads it; collaborators come in through the constructor, while the
    /// accounting package context is taken from its singleton.
    /// </summary>
    public class BulkSync
    {
        /// <summary>
        /// Status text for a batch that failed on an HTTP protocol error or came back with
        /// validation errors; FindActiveLogs skips rows with this status, so such a batch is not
        /// polled again.
        /// </summary>
        private const string ErrorMessage = "Error";
        /// <summary>
        /// Chunk size for SQL IN lists. For example, 450 reference ids are queried in three passes
        /// at offsets 0, 200 and 400, taking 200, 200 and 50 ids.
        /// </summary>
        private const int InClauseMax = 200;

        /// <summary>
        /// Null until Sync loads it; each method that reads it relies on Sync having run first in
        /// the same instance.
        /// </summary>
        private SyncCapabilities _syncCapabilities;

        private readonly EdgeAccountingPackageContext _edgeAccountingPackageContext;
        private readonly ISyncSessionImportEntitiesProvider _importEntitiesProvider;
        private readonly ITimeProvider _timeProvider;
        private readonly IPayableInvoiceExporter _payableInvoiceExporter;
        private readonly IBulkApiGateway _apiGateway;
        private readonly ISyncAgentContext _syncAgentContext;
        private readonly IEntityBaseRepository _entityBaseRepository;
        private readonly ISyncCapabilitiesProvider _syncCapabilitiesProvider;
        private readonly EdgeTelemetryPublisher _telemetryPublisher;

        public BulkSync(IBulkApiGateway apiGateway, IEntityBaseRepository entityBaseRepository,
                        ISyncAgentContext syncAgentContext, ITimeProvider timeProvider,
                        ISyncSessionImportEntitiesProvider importEntitiesProvider, IPayableInvoiceExporter payableInvoiceExporter,
                        ISyncCapabilitiesProvider syncCapabilitiesProvider, EdgeTelemetryPublisher telemetryPublisher)
        {
            _apiGateway = apiGateway;
            _syncAgentContext = syncAgentContext;
            // DbCompanyId from this context scopes the entity queries and is stamped as
            // OrganizationId on every row this class creates.
            _edgeAccountingPackageContext = EdgeAccountingPackageContext.Instance;
            _timeProvider = timeProvider;
            _entityBaseRepository = entityBaseRepository;
            _importEntitiesProvider = importEntitiesProvider;
            _payableInvoiceExporter = payableInvoiceExporter;
            _syncCapabilitiesProvider = syncCapabilitiesProvider;
            _telemetryPublisher = telemetryPublisher;
        }

        /// <summary>
        /// Stage order matters: SendUpdates may create a new GetStatus batch, RequestStatus then
        /// polls it in the same run, and GetPayload fetches any batch that RequestStatus has just
        /// moved to GetResults.
        /// </summary>
        public void Sync(SyncOption selectedOption)
        {
            selectedOption.RequireNotNull("selectedOption");

            // New log format, if this proves useful we can extend this to remaining telemetry outputs
            _telemetryPublisher.PublishTimestampTelemetryMessage("BulkSync", "Begin");

            // Loaded once per run; a capability that is off makes every stage skip that entity
            // type, both when sending and when parsing results.
            _syncCapabilities = _syncCapabilitiesProvider.GetSyncCapabilities();

            _telemetryPublisher.PublishTimestampTelemetryMessage("BulkSync", "GetSyncCapabilities");

            // This list is loaded before SendUpdates creates any batch, so it holds only batches
            // still waiting from earlier runs and is used only to decide whether a new request may
            // be sent.
            SendUpdates(FindActiveLogs(RestApiCode.GetStatus));

            _telemetryPublisher.PublishTimestampTelemetryMessage("BulkSync", "SendUpdates");

            // Queried again rather than reusing the earlier list, so a batch registered by
            // SendUpdates a moment ago is polled in this same run.
            RequestStatus(FindActiveLogs(RestApiCode.GetStatus));

            _telemetryPublisher.PublishTimestampTelemetryMessage("BulkSync", "RequestStatus");

            // Picks up batches that RequestStatus advanced to GetResults just above, along with
            // any left in that state by earlier runs.
            GetPayload(FindActiveLogs(RestApiCode.GetResults));

            _telemetryPublisher.PublishTimestampTelemetryMessage("BulkSync", "GetPayload");

            // Runs last, so entities marked Sent long enough ago to pass the retry interval go
            // back to Waiting and can be resent on a later run.
            ResetExpiredSentStatus();

            _telemetryPublisher.PublishTimestampTelemetryMessage("BulkSync", "Finished", false);

            _telemetryPublisher.PublishSingleValueTelemetryMessage("SyncEnding", null, false);
        }

        /// <summary>
        /// All enabled entity types are reset in one session and one transaction, so the resets
        /// commit or fail together.
        /// </summary>
        private void ResetExpiredSentStatus()
        {
            // Minutes, read from settings on each run; a value of 30 puts the cutoff 30 minutes
            // before the current UTC time.
            var retryInterval = ServiceLocator.Current.GetInstance<ISyncSettings>().OutboundRetryIntervalMinutes;
            using (var session = NHibernateHelper.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                if (_syncCapabilities.CanSyncCustomer) ResetStatusOfExpiredItems<Customer>(session, retryInterval);
                if (_syncCapabilities.CanSyncOpenPayables) ResetStatusOfExpiredItems<OpenPayable>(session, retryInterval);
                if (_syncCapabilities.CanSyncOpenReceivableDetail) ResetStatusOfExpiredItems<OpenReceivableDetail>(session, retryInterval);
                if (_syncCapabilities.CanSyncPaymentCommand) ResetStatusOfExpiredItems<PaymentCommand>(session, retryInterval);
                if (_syncCapabilities.CanSyncVendor) ResetStatusOfExpiredItems<Vendor>(session, retryInterval);
                if (_syncCapabilities.CanSyncVendorPayments) ResetStatusOfExpiredItems<VendorPayment>(session, retryInterval);
                if (_syncCapabilities.CanSyncVoidCommand) ResetStatusOfExpiredItems<VoidCommand>(session, retryInterval);
                if (_syncCapabilities.CanSyncPayableUpdates) ResetStatusOfExpiredItems<PayableInvoiceUpdate>(session, retryInterval);
                if (_syncCapabilities.CanSyncCompanyNodes) ResetStatusOfExpiredItems<CompanyNode>(session, retryInterval);
                // The SaveOrUpdate calls made inside ResetStatusOfExpiredItems are written to the
                // database only here.
                transaction.Commit();
            }
        }

        /// <summary>
        /// A request is sent when the payload carries import input or when no batch is waiting in
        /// GetStatus. With two batches pending and nothing to import, no request goes out; with
        /// none pending, an export-only request carrying the checkpoints is sent even without
        /// input.
        /// </summary>
        private void SendUpdates(IEnumerable<BatchDetail> batchDetails)
        {
            SyncLogger.Info("SendUpdates()");
            // The entities collected here are used twice: to build the payload and, after a
            // successful send, to mark exactly those rows as Sent.
            var syncSessionImportEntities = _importEntitiesProvider.GetSyncSessionImportEntities(_syncCapabilities);
            var request = CreatePayload(syncSessionImportEntities);

            _telemetryPublisher.PublishSingleValueTelemetryMessage("SyncRequestSummary", new PayloadSummaryMessageBody { Payload = request });

            var hasInput = request.PayloadHasInput();
            SyncLogger.Info(string.Format("PayloadHasInput() hasInput={0}", hasInput));

            // batchDetails only decides whether an export-only request is allowed; its contents
            // are not used otherwise.
            if (hasInput || !batchDetails.Any())
            {
                var requestStream = request.ToByteArray();
                // The SyncLog row is saved and committed before the API call, so its Id exists to
                // link the new batch and the sent entities to.
                var syncLog = CreateSyncLogRecord();

                // Hitting the API
                var response = _apiGateway.SendPayload(requestStream);

                _telemetryPublisher.PublishSingleValueTelemetryMessage("SendPayloadResponse", new SendPayloadResponseMessageBody { Response = response });

                // On a failed response the entities are not marked Sent and the SyncLog keeps its
                // initial values, so the same rows can be picked up again next run.
                if (response.Success)
                {
                    // NextUrl becomes the Url of the new BatchDetail; when it is null,
                    // ExportRequestComplete returns without creating one, but the entities below
                    // are still marked Sent.
                    ExportRequestComplete(syncLog.Id, response.Message, response.NextUrl);
                    // Runs after ExportRequestComplete has committed; if that call throws, for
                    // example on a NextUrl that Uri cannot parse, the entities are not marked
                    // Sent.
                    UpdateImportEntitiesSentStatus(syncSessionImportEntities, syncLog.Id);
                }
            }
        }

        /// <summary>
        /// Marks only the entities that went into this payload, by Id and type, as Sent under the
        /// given sync log id, all in one stateless session and one transaction.
        /// </summary>
        private void UpdateImportEntitiesSentStatus(SyncSessionImportEntities importEntities, int syncLogId)
        {
            using (var session = NHibernateHelper.OpenStatelessSession())
            using (var transaction = session.BeginTransaction())
            {
                // Each type is updated only when its capability is on and the list holds rows, so
                // no call is made with an empty id list.
                if (_syncCapabilities.CanSyncPaymentCommand && importEntities.PaymentCommands.Any())
                {
                    _entityBaseRepository.UpdateWaitingImportEntitiesStatusById(session, importEntities.PaymentCommands.Select(x => x.Id).ToList(), syncLogId, InboundSyncStatus.Sent);
                }

                if (_syncCapabilities.CanSyncVendor && importEntities.Vendors.Any())
                {
                    _entityBaseRepository.UpdateWaitingImportEntitiesStatusById(session, importEntities.Vendors.Select(x => x.Id).ToList(), syncLogId, InboundSyncStatus.Sent);
                }

                if (_syncCapabilities.CanSyncOpenPayables && importEntities.OpenPayables.Any())
                {
                    _entityBaseRepository.UpdateWaitingImportEntitiesStatusById(session, importEntities.OpenPayables.Select(x => x.Id).ToList(), syncLogId, InboundSyncStatus.Sent);
                }

                if (_syncCapabilities.CanSyncVoidCommand && importEntities.VoidCommands.Any())
                {
                    _entityBaseRepository.UpdateWaitingImportEntitiesStatusById(session, importEntities.VoidCommands.Select(x => x.Id).ToList(), syncLogId, InboundSyncStatus.Sent);
                }

                if (_syncCapabilities.CanSyncVendorPayments && importEntities.VendorPayments.Any())
                {
                    _entityBaseRepository.UpdateWaitingImportEntitiesStatusById(session, importEntities.VendorPayments.Select(x => x.Id).ToList(), syncLogId, InboundSyncStatus.Sent);
                }

                if (_syncCapabilities.CanSyncCustomer && importEntities.Customers.Any())
                {
                    _entityBaseRepository.UpdateWaitingImportEntitiesStatusById(session, importEntities.Customers.Select(x => x.Id).ToList(), syncLogId, InboundSyncStatus.Sent);
                }

                if (_syncCapabilities.CanSyncOpenReceivableDetail && importEntities.OpenReceivables.Any())
                {
                    _entityBaseRepository.UpdateWaitingImportEntitiesStatusById(session, importEntities.OpenReceivables.Select(x => x.Id).ToList(), syncLogId, InboundSyncStatus.Sent);
                }

                if (_syncCapabilities.CanSyncPayableUpdates && importEntities.PayableInvoiceUpdates.Any())
                {
                    _entityBaseRepository.UpdateWaitingImportEntitiesStatusById(session, importEntities.PayableInvoiceUpdates.Select(x => x.Id).ToList(), syncLogId, InboundSyncStatus.Sent);
                }

                if (_syncCapabilities.CanSyncCompanyNodes && importEntities.CompanyNodes.Any())
                {
                    _entityBaseRepository.UpdateWaitingImportEntitiesStatusById(session, importEntities.CompanyNodes.Select(x => x.Id).ToList(), syncLogId, InboundSyncStatus.Sent);
                }

                // Nothing is written for any type if an earlier update throws, because the
                // transaction is disposed without a commit.
                transaction.Commit();
            }
        }

        /// <summary>
        /// Loads rows of type T for this company that are Sent and whose status change date is
        /// before the cutoff, sets them back to Waiting with a fresh change date and saves them in
        /// the caller's session. With a 60 minute interval at 12:00 the cutoff is 11:00: a row sent
        /// at 10:45 is reset, one sent at 11:15 is kept.
        /// </summary>
        private void ResetStatusOfExpiredItems<T>(ISession session, int retryIntervalMinutes) where T : ImportEntityBase
        {
            // Negating the interval moves the cutoff into the past.
            var cutoffDate = _timeProvider.UtcNow.AddMinutes(-retryIntervalMinutes);
            var query = session.QueryOver<T>();
            query
                .Where(x =>
                    x.OrganizationId == _edgeAccountingPackageContext.DbCompanyId 
                    && x.SyncProcessStatus == InboundSyncStatus.Sent
                    && x.SyncProcessStatusChangeDate < cutoffDate)
                .List()
                .ForEach(x =>
                {
                    x.SyncProcessStatus = InboundSyncStatus.Waiting;
                    // Restamping the change date restarts the retry clock for the row once it is
                    // sent again.
                    x.SyncProcessStatusChangeDate = _timeProvider.UtcNow;
                    // Only queued on the session; the caller's commit writes it.
                    session.SaveOrUpdate(x);
                    });

        }

        /// <summary>
        /// Builds the request header from the current UTC time and the company id as text, then
        /// fills the import and export sections, which are built independently of each other.
        /// </summary>
        private request CreatePayload(SyncSessionImportEntities syncSessionImportEntities)
        {
            SyncLogger.Info("CreatePayload()");
            var payload = new request
                              {
                                  requestCreationTime = _timeProvider.UtcNow,
                                  requestIdModifier = "1",
                                  organizationalUnit = _edgeAccountingPackageContext.DbCompanyId.ToString()
                              };
            SetImportPayload(payload, syncSessionImportEntities);
            SetExportPayload(payload);

            return payload;
        }

        /// <summary>
        /// Sets up the export section of the request. The three checkpoint values are the highest
        /// ones stored on Complete BatchDetail rows; ProcessVendorPayments and
        /// ExportCustomerPayments store theirs from the response's checkpointToken attribute, and
        /// GetPayload persists them with the batch. A checkpoint is sent only when it is positive;
        /// otherwise its Specified flag stays false and XmlSerializer leaves it out of the request.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "The method is straight-forward. It is never going to get smaller.")]
        private void SetExportPayload(request payload)
        {
            SyncLogger.Info("SetExportPayload()");
            var requestExport = new requestExport();
            var requestExportVendorPayments = new requestExportVendorPayments();

            // Zero means no checkpoint; any value of zero or less is treated below as not
            // specified.
            long checkpointToken = 0;
            long customerPaymentCheckpointToken = 0;
            long payableInvoiceCheckpointToken = 0;

            using (var session = NHibernateHelper.OpenStatelessSession())
            {
                // The maximum is taken across every Complete BatchDetail row, so the newest
                // checkpoint from any finished batch wins.
                checkpointToken = session.QueryOver<BatchDetail>()
                            .Where(b => b.RestApiCode == RestApiCode.Complete)
                            .Select(Projections.Max<BatchDetail>(m => m.MelvivexCheckpoint))
                            .SingleOrDefault<long>();

                customerPaymentCheckpointToken = session.QueryOver<BatchDetail>()
                            .Where(b => b.RestApiCode == RestApiCode.Complete)
                            .Select(Projections.Max<BatchDetail>(m => m.CustomerPaymentCheckpoint))
                            .SingleOrDefault<long>();

                payableInvoiceCheckpointToken = session.QueryOver<BatchDetail>()
                            .Where(b => b.RestApiCode == RestApiCode.Complete)
                            .Select(Projections.Max<BatchDetail>(m => m.PayableInvoiceCheckpoint))
                            .SingleOrDefault<long>();
            }

            // The vendorPayments section is always attached, with or without a checkpoint, unlike
            // the other sections, which depend on a capability.
            requestExport.vendorPayments = requestExportVendorPayments;
            payload.export = requestExport;

            // For example, a stored maximum of 1532 is sent with its Specified flag set, while 0
            // leaves the token out of the request.
            if (checkpointToken > 0)
            {
                SyncLogger.InfoFormat("Checkpoint token is {0}", checkpointToken);
                requestExportVendorPayments.checkpointToken = checkpointToken;
                requestExportVendorPayments.checkpointTokenSpecified = true;
            }
            else
            {
                SyncLogger.InfoFormat("Checkpoint token is not specified");
            }

            SyncLogger.InfoFormat("requestExportMelvivexExpressRequests is {0}", _syncCapabilities.CanSyncVpxRequest);
            if (_syncCapabilities.CanSyncVpxRequest)
            {
                // Attached empty, with no checkpoint; only its presence in the request depends on
                // the capability.
                requestExport.melvivexExpressRequests = new requestExportMelvivexExpressRequests();
            }

            SyncLogger.InfoFormat("requestExportPaymentsFromCustomers is {0}.", _syncCapabilities.CanSyncCustomerPayment);
            if (_syncCapabilities.CanSyncCustomerPayment)
            {
                requestExport.paymentsFromCustomers = new requestExportPaymentsFromCustomers();
                requestExport.paymentsFromCustomers.checkpointToken = customerPaymentCheckpointToken;
                // The flag follows the value, so a customer payment checkpoint of 0 is assigned
                // but not sent.
                requestExport.paymentsFromCustomers.checkpointTokenSpecified = customerPaymentCheckpointToken > 0;

                if (requestExport.paymentsFromCustomers.checkpointTokenSpecified)
                {
                    SyncLogger.InfoFormat("paymentsFromCustomers.checkpointToken is {0}.", requestExport.paymentsFromCustomers.checkpointToken);
                }
                else
                {
                    SyncLogger.Info("paymentsFromCustomers.checkpointToken is not specified.");
                }
            }

            SyncLogger.InfoFormat("requestExportInvoicesFromVendors is {0}.", _syncCapabilities.CanSyncPayableInvoice);
            // Uses the payable invoice checkpoint, whose maximum is read from
            // BatchDetail.PayableInvoiceCheckpoint like the other two.
            if (_syncCapabilities.CanSyncPayableInvoice)
            {
                requestExport.invoicesFromVendorV2s = new requestExportInvoicesFromVendorV2s();
                requestExport.invoicesFromVendorV2s.checkpointToken = payableInvoiceCheckpointToken;
                requestExport.invoicesFromVendorV2s.checkpointTokenSpecified = payableInvoiceCheckpointToken > 0;

                if (requestExport.invoicesFromVendorV2s.checkpointTokenSpecified)
                {
                    SyncLogger.InfoFormat("invoicesFromVendorV2s.checkpointToken is {0}.", requestExport.invoicesFromVendorV2s.checkpointToken);
                }
                else
                {
                    SyncLogger.Info("invoicesFromVendorV2s.checkpointToken is not specified.");
                }
            }
        }

        /// <summary>
        /// Maps each entity list to its request array and assigns a field only when the list is
        /// non-empty, so an empty list leaves that field null rather than an empty array. Vendor
        /// payments and void commands share one vendorPayments array, with payments first: 3
        /// payments and 2 voids give 5 entries.
        /// </summary>
        private void SetImportPayload(request payload, SyncSessionImportEntities syncSessionImportEntities)
        {
            // Throws before any section is built if the entities object is missing.
            syncSessionImportEntities.RequireNotNull("syncSessionImportEntities");

            SyncLogger.Info(String.Format("{0}()", "SetImportPayload"));

            var requestImport = new requestImport();

            SyncLogger.InfoFormat("Found {0} <paymentCommands> to import.", syncSessionImportEntities.PaymentCommands.Count());
            if (syncSessionImportEntities.PaymentCommands.Any())
            {
                requestImport.paymentCommands = syncSessionImportEntities.PaymentCommands.ToImportPaymentCommandRequests();
            }

            // Materialised once with ToArray so the count logged below and the Any check both see
            // the same combined array.
            var importVendorPaymentRequests = syncSessionImportEntities.VendorPayments.ToImportVendorRequests()
                .Concat(syncSessionImportEntities.VoidCommands.ToImportVoidVendorPaymentRequests()).ToArray();

            SyncLogger.InfoFormat("Found {0} <vendorPayments> to import.", importVendorPaymentRequests.Count());
            if (importVendorPaymentRequests.Any())
            {
                requestImport.vendorPayments = importVendorPaymentRequests;
            }

            // The resource format string takes the count and the element name as its two
            // arguments.
            SyncLogger.InfoFormat(Resources.FoundDocumentsToImport, syncSessionImportEntities.OpenPayables.Length, "<payableInvoices>");
            if (syncSessionImportEntities.OpenPayables.Any())
            {
                requestImport.payableInvoices = syncSessionImportEntities.OpenPayables.ToImportOpenPayablesRequests();
            }

            SyncLogger.InfoFormat(Resources.FoundDocumentsToImport, syncSessionImportEntities.Vendors.Length, "<vendors>");
            if (syncSessionImportEntities.Vendors.Any())
            {
                requestImport.vendors = syncSessionImportEntities.Vendors.ToImportVendorRequests();
            }

            SyncLogger.InfoFormat(Resources.FoundDocumentsToImport, syncSessionImportEntities.Customers.Length, "<customers>");
            if (syncSessionImportEntities.Customers.Any())
            {
                requestImport.customers = syncSessionImportEntities.Customers.ToImportCustomerRequests();
            }

            SyncLogger.InfoFormat(Resources.FoundDocumentsToImport, syncSessionImportEntities.OpenReceivables.Length, "<receivableInvoices>");
            if (syncSessionImportEntities.OpenReceivables.Any())
            {
                requestImport.receivableInvoices = syncSessionImportEntities.OpenReceivables.ToImportReceivableInvoiceRequests();
            }

            SyncLogger.InfoFormat(Resources.FoundDocumentsToImport, syncSessionImportEntities.PayableInvoiceUpdates.Length, "<payableInvoiceUpdates>");
            if (syncSessionImportEntities.PayableInvoiceUpdates.Any())
            {
                requestImport.invoicesFromVendorCommands = syncSessionImportEntities.PayableInvoiceUpdates.ToImportInvoiceFromVendorRequests();
            }

            SyncLogger.InfoFormat(Resources.FoundDocumentsToImport, syncSessionImportEntities.CompanyNodes.Length, "<companyNodes>");
            if (syncSessionImportEntities.CompanyNodes.Any())
            {
                requestImport.companyNodes = syncSessionImportEntities.CompanyNodes.ToImportCompanyNodeRequests();
            }

            // The import section is attached even when every field in it is still null.
            payload.import = requestImport;
        }

        /// <summary>
        /// Polls each batch's status URL. On success the batch moves to GetResults, the message is
        /// stored as its Status, and Url is replaced by NextUrl when one is given, so GetPayload
        /// fetches from the new address. A response without success leaves the row unchanged and it
        /// is polled again next run. An HTTP protocol error marks the batch with ErrorMessage; any
        /// other WebException is rethrown, which ends the loop and the rest of Sync.
        /// </summary>
        private void RequestStatus(IEnumerable<BatchDetail> batchDetails)
        {
            foreach (var detail in batchDetails)
            {
                SyncLogger.InfoFormat("RequestStatus() Processing BatchDetail. Id={0}", detail.Id);
                try
                {
                    // Hitting the API
                    var response = _apiGateway.RequestStatus(detail.Url);

                    _telemetryPublisher.PublishSingleValueTelemetryMessage("RequestSyncStatusResponse", new RequestStatusResponseMessageBody { Response = response });

                    // Nothing is saved when Success is false, so the row stays in GetStatus.
                    if (response.Success)
                    {
                        detail.RestApiCode = RestApiCode.GetResults;
                        detail.Status = response.Message;

                        // Without a NextUrl the batch keeps its current Url for the results fetch.
                        if (response.NextUrl != null)
                        {
                            detail.Url = new Uri(response.NextUrl);
                        }

                        // Each batch is saved on its own, so an exception on a later batch does
                        // not undo earlier ones.
                        BatchDetailUpdate(detail);
                    }
                }
                catch (WebException ex)
                {
                    _telemetryPublisher.PublishErrorTelemetry("RequestStatusException", ex);
                    _syncAgentContext.HasErrors = true;

                    // Statuses other than ProtocolError, such as timeouts or failed connections,
                    // carry no HTTP response, so the batch is not marked and the exception
                    // propagates out of Sync.
                    if (ex.Status != WebExceptionStatus.ProtocolError)
                    {
                        throw;
                    }

                    // Once marked this way the batch is excluded by FindActiveLogs and is not
                    // retried.
                    detail.Status = ErrorMessage;
                    BatchDetailUpdate(detail);

                }
            }
        }

        /// <summary>
        /// Downloads and parses the results of each GetResults batch. On success the batch is
        /// marked Complete with the response message; the stream is parsed whether or not Success
        /// is set, and the row is saved only after parsing, so checkpoints and error status set by
        /// the parsers are stored in the same update. If no batch succeeds, IsSyncPendingCompletion
        /// is raised; with two batches and one success it is not.
        /// </summary>
        private void GetPayload(IEnumerable<BatchDetail> batchDetails)
        {
            var details = batchDetails.ToList();
            // Returning here means an empty run never raises IsSyncPendingCompletion.
            if (!details.Any())
            {
                return;
            }

            var successful = false;

            // The list was materialised above, so the Any check and this loop read the same rows
            // without querying again.
            foreach (var detail in details)
            {
                SyncLogger.InfoFormat("GetPayload() Processing BatchDetail. Id={0}", detail.Id);
                try
                {
                    // Hitting the API
                    var response = _apiGateway.GetPayload(detail.Url);

                    _telemetryPublisher.PublishSingleValueTelemetryMessage("GetPayloadResponse", new GetPayloadResponseMessageBody { Response = response });

                    if (response.Success)
                    {
                        successful = true;
                        detail.RestApiCode = RestApiCode.Complete;
                        detail.Status = response.Message;
                    }

                    // ParsePayload returns early when the stream has no <response> element, so an
                    // unsuccessful reply without one changes nothing but the save below.
                    ParsePayload(response.ResponseStream, detail);

                    // Because RestApiCode may now be Complete, this save also closes the batch's
                    // SyncLog.
                    BatchDetailUpdate(detail);
                }
                catch (WebException ex)
                {
                    _telemetryPublisher.PublishErrorTelemetry("GetPayloadException", ex);
                    _syncAgentContext.HasErrors = true;

                    if (ex.Status != WebExceptionStatus.ProtocolError)
                    {
                        throw;
                    }

                    // This overwrites any status from the response, so a batch that failed here is
                    // skipped by later runs.
                    detail.Status = ErrorMessage;
                    BatchDetailUpdate(detail);
                }
            }

            // successful tracks whether any batch in the list succeeded, not whether all did.
            if (!successful)
            {
                _syncAgentContext.IsSyncPendingCompletion = true;
            }
        }

        /// <summary>
        /// Creates and commits a SyncLog row whose begin and end times are the same instant and
        /// which starts as complete; ExportRequestComplete later marks it incomplete once a batch
        /// is registered, and BatchDetailUpdate marks it complete again when that batch finishes.
        /// The Id read afterwards is the one assigned when the row was saved.
        /// </summary>
        private SyncLog CreateSyncLogRecord()
        {
            SyncLog syncLog;
            using (var session = NHibernateHelper.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                var now = _timeProvider.UtcNow;
                syncLog = new SyncLog
                {
                    SyncBegin = now,
                    SyncEnd = now,
                    OrganizationId = _edgeAccountingPackageContext.DbCompanyId,
                    IsSyncComplete = true,
                    Comment = "Sync started."
                };
                session.Save(syncLog);
                transaction.Commit();
            }

            SyncLogger.InfoFormat("CreateSyncLogRecord() created record with Id={0}", syncLog.Id);
            return syncLog;
        }

        /// <summary>
        /// Records an accepted request: the SyncLog gets an end time and the response comment and
        /// is marked incomplete, and a BatchDetail in GetStatus is inserted with the batch URL, all
        /// in one transaction. A null batchId returns before anything is written, so no batch is
        /// created and the SyncLog keeps its initial values.
        /// </summary>
        private void ExportRequestComplete(int syncLogEntryId, string comment, string batchId)
        {
            SyncLogger.InfoFormat("ExportRequestComplete({0}, {1}, {2})", syncLogEntryId, comment ?? "NULL", batchId ?? "NULL");
            if (batchId == null)
            {
                return;
            }
            var now = _timeProvider.UtcNow;
            using (var session = NHibernateHelper.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                // Null is replaced with an empty string before the comment is written.
                if (comment == null)
                {
                    comment = string.Empty;
                }
                // If the SyncLog row is gone, nothing is updated or inserted, but the empty
                // transaction still commits.
                var syncLog = session.Get<SyncLog>(syncLogEntryId);
                if (syncLog != null)
                {
                    syncLog.SyncEnd = now;
                    syncLog.IsSyncComplete = false;
                    syncLog.Comment = comment;
                    session.Update(syncLog);

                    // new Uri throws on a string it cannot parse; the transaction is then disposed
                    // uncommitted and the SyncLog update is not kept either.
                    var batchDetail = new BatchDetail
                    {
                        SyncLogId = syncLog.Id,
                        Status = string.Empty,
                        Url = new Uri(batchId),
                        RestApiCode = RestApiCode.GetStatus,
                    };
                    // Both dates get the same timestamp, read separately from the now used for
                    // SyncEnd.
                    batchDetail.CreatedDate = batchDetail.ModifiedDate = _timeProvider.UtcNow;
                    session.Save(batchDetail);
                }
                transaction.Commit();
            }

            SyncLogger.InfoFormat("ExportRequestComplete() set BatchDetail.RestApiCode to GetStatus");
        }

        /// <summary>
        /// Saves a BatchDetail that was loaded by a stateless session in FindActiveLogs, attaching
        /// it to a new session with Update. When the batch is Complete, its SyncLog gets the same
        /// end time and is marked complete in the same transaction.
        /// </summary>
        private void BatchDetailUpdate(BatchDetail detail)
        {
            SyncLogger.InfoFormat("BatchDetailUpdate() Updating BatchDetail. Id={0} RestApiCode={1} Status={2} URL={3}", detail.Id, detail.RestApiCode, detail.Status ?? "NULL", detail.Url);
            var now = _timeProvider.UtcNow;
            using (var session = NHibernateHelper.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                detail.ModifiedDate = now;
                // An empty string keeps the row visible to FindActiveLogs, because a SQL
                // comparison against a NULL Status is never true and the row would not match its
                // Status filter.
                if (detail.Status == null)
                {
                    detail.Status = string.Empty;
                }
                if (detail.RestApiCode == RestApiCode.Complete)
                {
                    var sync = session.Get<SyncLog>(detail.SyncLogId);
                    if (sync != null)
                    {
                        sync.SyncEnd = now;
                        sync.IsSyncComplete = true;
                        session.SaveOrUpdate(sync);
                    }
                }
                // Update writes every mapped field of the detached instance, including the Url and
                // checkpoint values set by the callers.
                session.Update(detail);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Returns every BatchDetail with the given code whose Status is not ErrorMessage. The
        /// query has no company filter. List() loads the rows before the stateless session is
        /// disposed, so the returned list stays usable afterwards.
        /// </summary>
        private IEnumerable<BatchDetail> FindActiveLogs(RestApiCode code)
        {
            using (var session = NHibernateHelper.OpenStatelessSession())
            {
                SyncLogger.InfoFormat("FindActiveLogs({0})", code);
                var batchDetails = session.QueryOver<BatchDetail>()
                    .Where(x => x.RestApiCode == code && x.Status != ErrorMessage)
                    .List();
                SyncLogger.InfoFormat("FindActiveLogs({0}) returning {1} records", code, batchDetails.Count);

                _telemetryPublisher.PublishSingleValueTelemetryMessage("ActiveLogCount", new ActiveLogCountMessageBody { ApiCode = code, RecordCount = batchDetails.Count });

                // Returned as the loaded list, so callers can enumerate it more than once without
                // querying again.
                return batchDetails;
            }
        }

        /// <summary>
        /// Upserts the PaymentStatus rows built from processed payments, then deletes the payment
        /// commands the API reported as processed. Existing rows are loaded in chunks by RefId, and
        /// each new status is matched to an existing one by RefId, or by MelvivexId when RefId is
        /// blank, plus the remittance payable ref, document number and paid amount. A match keeps
        /// its Id and CreatedDate so the row is updated rather than duplicated.
        /// </summary>
        private static void UpddateProcessedPayments(ISession session, List<PaymentStatus> processed)
        {
            // A blank RefId is still added to this list, so stored rows with the same blank value
            // are loaded and then told apart by MelvivexId below.
            var paymentRefIds = processed.Select(x => x.RefId).Distinct().Cast<object>().ToArray();
            // Single throws if the statuses carry more than one OrganizationId; GeneratePayments
            // gives all of them the current DbCompanyId.
            var organizationId = processed.Select(x => x.OrganizationId).Distinct().Single();

            var existing = new List<PaymentStatus>();
            // For example, 201 distinct refIds need two queries, at offsets 0 and 200.
            for (var chunked = 0; chunked < paymentRefIds.Length; chunked += InClauseMax)
            {
                existing.AddRange(session.QueryOver<PaymentStatus>()
                    .Where(x => x.OrganizationId == organizationId && x.RefId.IsIn(paymentRefIds.Skip(chunked).Take(InClauseMax).ToArray()))
                    .List<PaymentStatus>());
            }

            foreach (var paymentStatus in processed)
            {
                PaymentStatus match;
                // A blank RefId cannot identify a payment, so MelvivexId is used in its place
                // together with the remittance fields.
                if (string.IsNullOrWhiteSpace(paymentStatus.RefId))
                {
                    match = existing.FirstOrDefault(e => e.MelvivexId == paymentStatus.MelvivexId && e.RemittancePayableRefId == paymentStatus.RemittancePayableRefId && e.RemittanceDocumentNumber == paymentStatus.RemittanceDocumentNumber && e.RemittancePaidAmount == paymentStatus.RemittancePaidAmount);
                }
                else
                {
                    match = existing.FirstOrDefault(e => e.RefId == paymentStatus.RefId && e.RemittancePayableRefId == paymentStatus.RemittancePayableRefId && e.RemittanceDocumentNumber == paymentStatus.RemittanceDocumentNumber && e.RemittancePaidAmount == paymentStatus.RemittancePaidAmount);
                }

                // Two remittances on the same payment differ in payable ref, document number or
                // amount, so each matches its own stored row.
                if (match != null)
                {
                    paymentStatus.Id = match.Id;
                    paymentStatus.CreatedDate = match.CreatedDate;
                    // The loaded instance has the same Id as paymentStatus; evicting it lets the
                    // session accept the new instance under that Id instead of rejecting a second
                    // object with the same identifier.
                    session.Evict(match);
                }

                // Without a match, SaveOrUpdate decides from the Id the instance was created with.
                session.SaveOrUpdate(paymentStatus);
            }

            // Only commands still BeingProcessed for this company and these refIds are loaded for
            // deletion.
            var processedCommands = new List<PaymentCommand>();
            for (var chunked = 0; chunked < paymentRefIds.Length; chunked += InClauseMax)
            {
                processedCommands.AddRange(session.QueryOver<PaymentCommand>()
                    .Where(x =>
                        x.SyncProcessStatus == InboundSyncStatus.BeingProcessed &&
                        x.OrganizationId == organizationId &&
                        x.RefId.IsIn(paymentRefIds.Skip(chunked).Take(InClauseMax).ToArray()))
                    .List<PaymentCommand>());
            }

            // The outcome of these commands is now held in the PaymentStatus rows saved above, and
            // the caller commits both changes together.
            foreach (var processedCommand in processedCommands)
            {
                session.Delete(processedCommand);
            }
        }

        /// <summary>
        /// Marks the still BeingProcessed payment commands behind rejected payments as Error; no
        /// PaymentStatus rows are stored for them. Uses the same chunked RefId lookup as
        /// UpddateProcessedPayments.
        /// </summary>
        private static void UpddateRejectedPayments(ISession session, List<PaymentStatus> rejected)
        {
            var paymentRefIds = rejected.Select(x => x.RefId).Distinct().Cast<object>().ToArray();
            // Single throws if the rejected statuses hold more than one OrganizationId.
            var organizationId = rejected.Select(x => x.OrganizationId).Distinct().Single();

            var processedCommands = new List<PaymentCommand>();
            for (var chunked = 0; chunked < paymentRefIds.Length; chunked += InClauseMax)
            {
                processedCommands.AddRange(session.QueryOver<PaymentCommand>()
                    .Where(x =>
                        x.SyncProcessStatus == InboundSyncStatus.BeingProcessed
                        && x.OrganizationId == organizationId
                        && x.RefId.IsIn(paymentRefIds.Skip(chunked).Take(InClauseMax).ToArray()))
                    .List<PaymentCommand>());
            }

            // The update is queued on the caller's session and written by its commit.
            foreach (var processedCommand in processedCommands)
            {
                processedCommand.SyncProcessStatus = InboundSyncStatus.Error;
                session.Update(processedCommand);
            }
        }

        /// <summary>
        /// Streams the results XML with one XmlReader that is handed to each section parser, and
        /// the parsers move it forward themselves. Parsing starts only after the first
        /// &lt;response&gt; element; any start element named importResults, exportResults or
        /// validationErrors that this loop reaches is passed to its parser.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Lots going on here.")]
        private void ParsePayload(Stream payload, BatchDetail detail)
        {
            SyncLogger.InfoFormat("ParsePayload() BatchDetail.Id={0}", detail.Id);

            // The reader is disposed here; the response stream passed in is not disposed by this
            // method.
            using (var reader = XmlReader.Create(payload))
            {
                // A stream without <response> ends parsing with nothing read, so the batch is
                // saved with only what GetPayload set.
                if (!reader.ReadToDescendant("response"))
                {
                    return;
                }
                SyncLogger.Info("Found <response> node.");

                // ParseInput moves the reader up to the <exportResults> start and ParseExport
                // moves it to the end of the stream, so this loop only reaches elements that
                // neither of them has already passed.
                while (reader.Read())
                {
                    if (reader.IsStartElement())
                    {
                        if (reader.Name == "importResults")
                        {
                            SyncLogger.Info("Found <importResults> node.");
                            ParseInput(reader, detail);
                        }
                        // Separate ifs rather than else-ifs: ParseInput returns while the reader
                        // sits on <exportResults>, so this check sees that name right away and
                        // hands it to ParseExport.
                        if (reader.Name == "exportResults")
                        {
                            SyncLogger.Info("Found <exportResults> node.");
                            ParseExport(reader, detail);
                        }
                        if (reader.Name == "validationErrors")
                        {
                            SyncLogger.Info("Found <validationErrors> node.");
                            ParseValidationErrors(reader, detail);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A non-empty &lt;validationErrors&gt; element marks the batch as an error and sets
        /// HasErrors even if no error entries parse out of it. Because GetPayload saves the batch
        /// after parsing, the batch is stored with ErrorMessage as its Status.
        /// </summary>
        private void ParseValidationErrors(XmlReader reader, BatchDetail detail)
        {
            // <validationErrors/> means no errors, so the batch status is left unchanged.
            if (reader.IsEmptyElement)
            {
                return;
            }

            _syncAgentContext.HasErrors = true;
            detail.Status = ErrorMessage;

            // Materialised so the telemetry call and the log loop read the same parsed entries.
            var errors = reader.GetSubtreeAsEnumerable<responseValidationError>().ToList();
            if (errors.Any())
            {
                _telemetryPublisher.PublishItemsErrorTelemetry("ValidationErrorsException", null, errors);
            }

            foreach (var error in errors)
            {
                SyncLogger.ErrorFormat("Type: {0}  \tReason: {1}", error.type, error.Value);
            }
        }

        /// <summary>
        /// Reads from &lt;exportResults&gt; to the end of the stream and hands each recognised
        /// section to its exporter when the matching capability is on; the summaries they return
        /// are published once, after the loop ends.
        /// </summary>
        private void ParseExport(XmlReader reader, BatchDetail detail)
        {
            var exportSummaries = new List<EntityExportSummary>();

            while (reader.Read())
            {
                if (reader.IsStartElement())
                {
                    // ProcessVendorPayments checks this capability again, so from here that inner
                    // check always passes.
                    if (_syncCapabilities.CanSyncPaymentHistory && reader.Name == "vendorPayments")
                    {
                        exportSummaries.Add(ProcessVendorPayments(reader, detail));
                    }

                    if (_syncCapabilities.CanSyncVpxRequest && reader.Name == "melvivexExpressRequests")
                    {
                        exportSummaries.Add(ExportMelvivexRequests(reader, detail));
                    }

                    if (_syncCapabilities.CanSyncCustomerPayment && reader.Name == "paymentsFromCustomers")
                    {
                        exportSummaries.Add(ExportCustomerPayments(reader, detail));
                    }

                    // Either capability is enough to parse the section; both flags are passed on
                    // so the exporter can handle each part separately.
                    if (_syncCapabilities.CanSyncPayableInvoice || _syncCapabilities.CanSyncInboundPayableUpdates)
                    {
                        if (reader.Name == "invoicesFromVendorV2s")
                        {
                            exportSummaries.Add(_payableInvoiceExporter.ExportPayableInvoices(reader, detail, _syncCapabilities.CanSyncPayableInvoice, _syncCapabilities.CanSyncInboundPayableUpdates));
                        }
                    }
                }
            }

            // The summary list is published even when it is empty.
            _telemetryPublisher.PublishSingleValueTelemetryMessage("ExportPayloadSummary", new BulkPayloadExportSummary { BatchDetail = detail, Summaries = exportSummaries });
        }

        /// <summary>
        /// Stores the section's checkpointToken on the batch, where GetPayload persists it for the
        /// next request, then saves one CustomerPayment per remittance line, or one row with empty
        /// remittance fields when a payment has none. A payment with three remittances gives three
        /// rows sharing the same PaymentAmount, and ExportedCount counts rows, not payments.
        /// </summary>
        private EntityExportSummary ExportCustomerPayments(XmlReader reader, BatchDetail detail)
        {
            var summary = new EntityExportSummary { EntityType = "CustomerPayment"};

            // Convert.ToInt64 throws on a non-numeric attribute value, which would end the parse
            // before any payment is saved.
            if (reader.HasAttributes)
            {
                if (reader.MoveToAttribute("checkpointToken"))
                {
                    detail.CustomerPaymentCheckpoint = Convert.ToInt64(reader.Value);
                }

                // The reader has to go back from the attribute to the element so the subtree read
                // below starts at the section element.
                reader.MoveToElement();
            }

            // An empty section returns a summary with the default count and leaves only the
            // checkpoint change on the batch.
            var payments = reader.GetSubtreeAsEnumerable<responseExportResultsPaymentsFromCustomersPaymentFromCustomer>().ToList();

            if (payments.Count == 0)
            {
                return summary;
            }

            var processed = new List<CustomerPayment>();

            foreach (var payment in payments)
            {
                // A null or empty remittance array still yields one row, so no payment is dropped.
                if (payment.remittance == null || payment.remittance.Length == 0)
                {
                    processed.Add(new CustomerPayment
                    {
                        SyncLogId = detail.SyncLogId,
                        OrganizationId = _edgeAccountingPackageContext.DbCompanyId,
                        RefId = payment.refId ?? string.Empty,
                        MelvivexId = payment.melvivexId,
                        CustomerRefId = payment.customerRefId,
                        CustomerCompanyName = payment.customerCompanyName,
                        PaymentAmount = payment.paymentAmount,
                        PaymentDate = payment.paymentDate.GetSqlCompatibleDateTime(),
                        ReferenceNumber = payment.referenceNumber,
                        CurrencyCode = payment.currencyCode,
                        PaymentMethodType = PaymentMethodType.Melvivex,
                        BankAccountName = payment.bankAccountName,
                        BankAccountRefId = payment.bankAccountRefId,
                        BankAccountNumberLastFour = payment.bankAccountNumberLastFour ?? string.Empty,
                        RemittancePayableRefId = string.Empty,
                        RemittanceDocumentNumber = string.Empty,
                        RemittancePaidAmount = decimal.Zero,
                        RemittanceDiscountAmount = decimal.Zero,
                        RemittanceMemo = string.Empty,
                        CreatedDate = DateTime.UtcNow,
                    });
                }
                else
                {
                    // Payment-level fields are repeated on each remittance row; the remittance
                    // fields come from the line itself.
                    processed.AddRange(payment.remittance.Select(r => new CustomerPayment
                    {
                        SyncLogId = detail.SyncLogId,
                        OrganizationId = _edgeAccountingPackageContext.DbCompanyId,
                        RefId = payment.refId ?? string.Empty,
                        MelvivexId = payment.melvivexId,
                        CustomerRefId = payment.customerRefId,
                        CustomerCompanyName = payment.customerCompanyName,
                        PaymentAmount = payment.paymentAmount,
                        PaymentDate = payment.paymentDate,
                        ReferenceNumber = payment.referenceNumber,
                        CurrencyCode = payment.currencyCode,
                        PaymentMethodType = PaymentMethodType.Melvivex,
                        BankAccountName = payment.bankAccountName,
                        BankAccountRefId = payment.bankAccountRefId,
                        BankAccountNumberLastFour = payment.bankAccountNumberLastFour ?? string.Empty,
                        RemittancePayableRefId = r.linkedInvoiceRefId,
                        RemittanceDocumentNumber = r.invoiceNumber,
                        RemittancePaidAmount = r.paidAmount,
                        RemittanceDiscountAmount = r.discountAmount,
                        RemittanceMemo = r.memo,
                        CreatedDate = DateTime.UtcNow,
                    }));
                }
            }

            if (processed.Count == 0)
            {
                return summary;
            }

            // All rows are saved in one transaction, so a failure on any row saves none of them.
            using (var session = NHibernateHelper.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                processed.ForEach(p => session.Save(p));
                transaction.Commit();
            }

            summary.ExportedCount = processed.Count;
            return summary;
        }

        /// <summary>
        /// Replaces the pending early-payment requests with the current list. Rows whose status is
        /// still "-" are removed, and only requests whose MelvivexId is not already stored are
        /// added.
        /// </summary>
        private EntityExportSummary ExportMelvivexRequests(XmlReader reader, BatchDetail detail)
        {
            var summary = new EntityExportSummary { EntityType = "VpxRequest" };

            // Puts the reader back on the element node so the subtree read covers the whole
            // section.
            reader.MoveToElement();

            var requests = reader.GetSubtreeAsEnumerable<responseExportResultsMelvivexExpressRequest>().ToList();

            if (requests.Count == 0)
            {
                return summary;
            }

            // Every new row starts with IntegrationStatus "-", the value the bulk delete below
            // removes on the next export.
            var entities = requests.Select(vpx => new VpxRequest
            {
                SyncLogId = detail.SyncLogId,
                OrganizationId = _edgeAccountingPackageContext.DbCompanyId,
                MelvivexId = vpx.melvivexId,
                VendorRefId = vpx.vendorRefId,
                PayableRefId = vpx.payableInvoiceRefId,
                RequestedAmount = vpx.requestedAmount,
                DiscountAmount = vpx.discountAmount,
                CurrencyCode = vpx.currencyCode,
                AwaitingFulfillment = vpx.awaitingFulfillment,
                ExpirationTime = vpx.expirationTime,
                CreatedDate = DateTime.UtcNow,
                IntegrationStatus = "-"
            }).ToList();

            if (entities.Count == 0)
            {
                return summary;
            }

            using (var session = NHibernateHelper.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                session.Delete("from VpxRequest where IntegrationStatus = '-'");
                // ToDictionary throws if the table holds the same MelvivexId twice.
                var vpxStatus = session.CreateQuery("select MelvivexId from VpxRequest").List<string>().ToDictionary(x => x, x => x);

                // Incoming MelvivexIds are checked after the delete, so a request whose earlier
                // row still had "-" is inserted again, while one whose row carries another status
                // is skipped. With stored A at "-" and B at another status, incoming A, B and C
                // save A and C.
                entities.ForEach(vpx =>
                {
                    if (!vpxStatus.ContainsKey(vpx.MelvivexId))
                    {
                        session.Save(vpx);
                    }
                    // Don't need to save updates - the records will end up in the same state anyway (awaitingFulfillment)
                });

                transaction.Commit();
            }

            // Counts every parsed request, including those skipped because their MelvivexId was
            // already stored.
            summary.ExportedCount = entities.Count;
            return summary;
        }

        /// <summary>
        /// Stores the vendorPayments checkpointToken on the batch, where GetPayload persists it as
        /// MelvivexCheckpoint for the next request, then exports the payment history and reports
        /// how many payments were parsed.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "The method is straight-forward. It is never going to get smaller.")]
        private EntityExportSummary ProcessVendorPayments(XmlReader reader, BatchDetail detail)
        {
            var summary = new EntityExportSummary { EntityType = "PaymentStatus" };

            // Convert.ToInt64 throws on a non-numeric checkpoint, which ends the parse before any
            // payment is handled.
            if (reader.HasAttributes)
            {
                if (reader.MoveToAttribute("checkpointToken"))
                {
                    detail.MelvivexCheckpoint = Convert.ToInt64(reader.Value);
                }
                reader.MoveToElement();
            }

            // When the capability is off the summary keeps its default count and only the
            // checkpoint is recorded.
            if (_syncCapabilities.CanSyncPaymentHistory)
            {
                summary.ExportedCount = ExportPaymentHistory(reader, detail);
            }

            return summary;
        }

        /// <summary>
        /// Sorts each parsed vendor payment by status: rejected and processed payments become
        /// PaymentStatus rows, and pending virtual card payments contribute their refId. Other
        /// statuses, and pending payments that are not virtual card payments, are only counted. All
        /// writes share one transaction, and the return value is the number of parsed payments
        /// whatever happened to them.
        /// </summary>
        private int ExportPaymentHistory(XmlReader reader, BatchDetail detail)
        {
            var allPayments = reader.GetSubtreeAsEnumerable<responseExportResultsVendorPaymentsVendorPayment>().ToList();

            var vccPayments = new List<string>();
            var processedPayments = new List<PaymentStatus>();
            var rejectedPayments = new List<PaymentStatus>();

            foreach (var payment in allPayments)
            {
                switch (payment.status)
                {
                    case responseExportResultsVendorPaymentsVendorPaymentStatus.Rejected:
                        // Any rejected payment raises HasErrors for the run, even when it has no
                        // remittances and so adds no rows.
                        rejectedPayments.AddRange(GeneratePayments(detail, payment));
                        _syncAgentContext.HasErrors = true;
                        break;
                    case responseExportResultsVendorPaymentsVendorPaymentStatus.Processed:
                        processedPayments.AddRange(GeneratePayments(detail, payment));
                        break;
                    // Only virtual card payments in Pending are acted on; their refIds get the
                    // virtual card usage flag set through the repository.
                    case responseExportResultsVendorPaymentsVendorPaymentStatus.Pending:
                        if (payment.isVirtualCreditCardPayment)
                        {
                            vccPayments.Add(payment.refId);
                        }
                        break;
                }
            }

            // No session is opened when nothing needs to be written.
            if (!processedPayments.Any() && !rejectedPayments.Any() && !vccPayments.Any())
            {
                return allPayments.Count;
            }

            // The virtual card update, the processed upsert and deletes, and the rejected status
            // changes commit together or not at all.
            using (var session = NHibernateHelper.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                if (vccPayments.Any())
                {
                    _entityBaseRepository.UpdateOutboundPaymentCommandVccStatusByRefId(session, vccPayments, used: true);
                }

                if (processedPayments.Any())
                {
                    UpddateProcessedPayments(session, processedPayments);
                }

                if (rejectedPayments.Any())
                {
                    UpddateRejectedPayments(session, rejectedPayments);
                }

                transaction.Commit();
            }

            // Same count as the early return, so callers cannot tell from it whether anything was
            // written.
            return allPayments.Count;
        }

        /// <summary>
        /// Builds one PaymentStatus per remittance line, stamped with the current time, the company
        /// id and the batch's SyncLogId; a payment with an empty remittance array yields none. The
        /// Select is lazy and runs when the caller's AddRange enumerates it.
        /// </summary>
        private IEnumerable<PaymentStatus> GeneratePayments(BatchDetail detail, responseExportResultsVendorPaymentsVendorPayment payment)
        {
            return payment.remittance.Select(remittance => PaymentStatus.CreatePaymentStatusInstance(payment, remittance, _timeProvider.UtcNow, _edgeAccountingPackageContext.DbCompanyId, detail.SyncLogId));
        }

        /// <summary>
        /// Reads &lt;records&gt; elements from &lt;importResults&gt; and passes each to the
        /// importer for its type attribute when the matching capability is on, collecting the
        /// returned summaries. When the reader reaches the &lt;exportResults&gt; start it publishes
        /// the summary and returns, leaving the reader there for ParsePayload; the summary is
        /// published only on that path.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is comprised of common statements in simple blocks.")]
        private void ParseInput(XmlReader reader, BatchDetail detail)
        {
            var summary = new BulkPayloadImportSummary { BatchDetail = detail, Summaries = new List<EntityImportSummary>() };

            while (reader.Read())
            {
                if (reader.IsStartElement())
                {
                    if (reader.Name == "exportResults")
                    {
                        _telemetryPublisher.PublishSingleValueTelemetryMessage("ImportPayloadSummary", summary);
                        return;
                    }
                    // Only <records> elements that carry attributes are handled.
                    if (reader.Name == "records" && reader.HasAttributes)
                    {
                        var entityType = string.Empty;
                        // Without a type attribute the type stays empty, matches none of the
                        // branches below and the element is skipped.
                        if (reader.MoveToAttribute("type"))
                        {
                            entityType = reader.Value;
                        }
                        SyncLogger.InfoFormat("Found records of type {0}.", entityType);

                        reader.MoveToElement();

                        // An empty <records/> element has no subtree to read, so its type is
                        // logged but no importer runs.
                        if (!reader.IsEmptyElement)
                        {
                            // The comparison ignores case, so "PaymentCommand" and
                            // "paymentcommand" both match. A type that matches no enabled branch
                            // is passed over, and its child elements are then read by the loop
                            // without effect, because none of them is named records.
                            if (_syncCapabilities.CanSyncPaymentCommand && String.Compare(entityType, "paymentCommand", StringComparison.InvariantCultureIgnoreCase) == 0)
                            {
                                summary.Summaries.Add(ImportPaymentCommands(reader, detail));
                            }
                            else if ((_syncCapabilities.CanSyncVendorPayments || _syncCapabilities.CanSyncVoidCommand) && String.Compare(entityType, "vendorPayment", StringComparison.InvariantCultureIgnoreCase) == 0)
                            {
                                summary.Summaries.Add(ImportVendorPayments(reader, detail));
                            }
                            else if (_syncCapabilities.CanSyncVendor && String.Compare(entityType, "vendor", StringComparison.InvariantCultureIgnoreCase) == 0)
                            {
                                summary.Summaries.Add(ImportVendors(reader, detail));
                            }
                            else if (_syncCapabilities.CanSyncOpenPayables && String.Compare(entityType, "payableInvoice", StringComparison.InvariantCultureIgnoreCase) == 0)
                            {
                                summary.Summaries.Add(ImportOpenPayables(reader, detail));
                            }
                            else if (_syncCapabilities.CanSyncCustomer && String.Compare(entityType, "customer", StringComparison.InvariantCultureIgnoreCase) == 0)
                            {
                                summary.Summaries.Add(ImportCustomers(reader, detail));
                            }
                            else if (_syncCapabilities.CanSyncOpenReceivableDetail && String.Compare(entityType, "receivableInvoice", StringComparison.InvariantCultureIgnoreCase) == 0)
                            {
                                summary.Summaries.Add(ImportOpenReceivables(reader, detail));
                            }
                            else if (_syncCapabilities.CanSyncPayableUpdates && String.Compare(entityType, "invoiceFromVendorCommand", StringComparison.InvariantCultureIgnoreCase) == 0)
                            {
                                summary.Summaries.Add(ImportPayableInvoiceUpdates(reader, detail));
                            }
                            else if (_syncCapabilities.CanSyncCompanyNodes && String.Compare(entityType, "companyNode", StringComparison.CurrentCultureIgnoreCase) == 0)
                            {
                                summary.Summaries.Add(ImportCompanyNodes(reader, detail));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the per-record results for payable invoice updates: failed ones are logged and
        /// set to Error, while alreadyProcessed and imported ones are deleted locally; records with
        /// any other result are left unchanged. Everything runs in one transaction, and the summary
        /// is built from all records. The other Import methods below for a single entity type
        /// follow the same steps for their own type and table name.
        /// </summary>
        private EntityImportSummary ImportPayableInvoiceUpdates(XmlReader reader, BatchDetail detail)
        {
            var records = reader.GetSubtreeAsEnumerable<responseRecordsRecord>().ToList();

            records.ForEach(x => SyncLogger.InfoFormat("record refid={0} result={1}", x.refId, x.result));

            // Three separate passes over the same materialised list split the refIds by result.
            var failedIds = records.Where(x => x.result == responseRecordsRecordResult.failed).Select(x => x.refId).ToList();
            var alreadyProcessedIds = records.Where(x => x.result == responseRecordsRecordResult.alreadyProcessed).Select(x => x.refId).ToList();
            var importedIds = records.Where(x => x.result == responseRecordsRecordResult.imported).Select(x => x.refId).ToList();

            // A lazy Where over the materialised list; LogImportEntityFailed enumerates it several
            // times and gets the same records each time.
            var failedRecords = records.Where(x => x.result == responseRecordsRecordResult.failed);

            using (var session = NHibernateHelper.OpenSession())
            using (var tx = session.BeginTransaction())
            {
                // Failures are logged first, while the session still sees the rows before their
                // status changes.
                LogImportEntityFailed<PayableInvoiceUpdate>(failedRecords, Resources.ImportFailedOpenPayable, "OUTBOUNDPAYABLEUPDATE", detail, session);
                _entityBaseRepository.UpdateImportEntitiesStatusByRefId<PayableInvoiceUpdate>(session, failedIds, detail.SyncLogId, InboundSyncStatus.Error);
                _entityBaseRepository.DeleteProcessedImportEntities<PayableInvoiceUpdate>(session, alreadyProcessedIds);
                _entityBaseRepository.DeleteProcessedImportEntities<PayableInvoiceUpdate>(session, importedIds);
                tx.Commit();
            }

            return ResponseRecordsRecordExtensions.GetSummary(records, "PayableInvoiceUpdate");
        }

        /// <summary>
        /// Same result handling as ImportPayableInvoiceUpdates, applied to OpenReceivableDetail
        /// rows.
        /// </summary>
        private EntityImportSummary ImportOpenReceivables(XmlReader reader, BatchDetail detail)
        {
            var records = reader.GetSubtreeAsEnumerable<responseRecordsRecord>().ToList();

            records.ForEach(x => SyncLogger.InfoFormat("record refid={0} result={1}", x.refId, x.result));

            var failedIds = records.Where(x => x.result == responseRecordsRecordResult.failed).Select(x => x.refId).ToList();
            var alreadyProcessedIds = records.Where(x => x.result == responseRecordsRecordResult.alreadyProcessed).Select(x => x.refId).ToList();
            var importedIds = records.Where(x => x.result == responseRecordsRecordResult.imported).Select(x => x.refId).ToList();

            var failedRecords = records.Where(x => x.result == responseRecordsRecordResult.failed);

            using (var session = NHibernateHelper.OpenSession())
            using (var tx = session.BeginTransaction())
            {
                LogImportEntityFailed<OpenReceivableDetail>(failedRecords, Resources.ImportFailedOpenPayable, "OUTBOUNDORD", detail, session);
                _entityBaseRepository.UpdateImportEntitiesStatusByRefId<OpenReceivableDetail>(session, failedIds, detail.SyncLogId, InboundSyncStatus.Error);
                _entityBaseRepository.DeleteProcessedImportEntities<OpenReceivableDetail>(session, alreadyProcessedIds);
                _entityBaseRepository.DeleteProcessedImportEntities<OpenReceivableDetail>(session, importedIds);
                tx.Commit();
            }

            return ResponseRecordsRecordExtensions.GetSummary(records, "OpenReceivableDetail");
        }

        /// <summary>
        /// Same result handling as ImportPayableInvoiceUpdates, applied to OpenPayable rows.
        /// </summary>
        private EntityImportSummary ImportOpenPayables(XmlReader reader, BatchDetail detail)
        {
            var records = reader.GetSubtreeAsEnumerable<responseRecordsRecord>().ToList();

            records.ForEach(x => SyncLogger.InfoFormat("record refid={0} result={1}", x.refId, x.result));

            var failedIds = records.Where(x => x.result == responseRecordsRecordResult.failed).Select(x => x.refId).ToList();
            var alreadyProcessedIds = records.Where(x => x.result == responseRecordsRecordResult.alreadyProcessed).Select(x => x.refId).ToList();
            var importedIds = records.Where(x => x.result == responseRecordsRecordResult.imported).Select(x => x.refId).ToList();

            var failedRecords = records.Where(x => x.result == responseRecordsRecordResult.failed);

            using (var session = NHibernateHelper.OpenSession())
            using (var tx = session.BeginTransaction())
            {
                LogImportEntityFailed<OpenPayable>(failedRecords, Resources.ImportFailedOpenPayable, "OUTBOUNDOPENPAYABLE", detail, session);
                _entityBaseRepository.UpdateImportEntitiesStatusByRefId<OpenPayable>(session, failedIds, detail.SyncLogId, InboundSyncStatus.Error);
                _entityBaseRepository.DeleteProcessedImportEntities<OpenPayable>(session, alreadyProcessedIds);
                _entityBaseRepository.DeleteProcessedImportEntities<OpenPayable>(session, importedIds);
                tx.Commit();
            }

            return ResponseRecordsRecordExtensions.GetSummary(records, "OpenPayable");
        }

        /// <summary>
        /// Loads the local T rows whose RefId is among the failed records and publishes them as one
        /// telemetry item. For each failed record it then writes a log entry and, when error tables
        /// exist, one SyncError plus one SyncErrorDetail per message. The local row id is used only
        /// when exactly one row matches; otherwise -1 is written. With mustHaveRecord set, a record
        /// with zero or several matches is skipped entirely: nothing is logged and HasErrors is not
        /// raised for it.
        /// </summary>
        private void LogImportEntityFailed<T>(IEnumerable<responseRecordsRecord> failedRecords, string errorMessage, string outboundTableName, BatchDetail detail, ISession session, bool mustHaveRecord = false) where T : ImportEntityBase
        {
            // The lookup is filtered by RefId only and sends every failed refId in one IN list.
            var submittedImports = session.QueryOver<T>()
                .WhereRestrictionOn(x => x.RefId)
                .IsIn(failedRecords.Select(x => x.refId).ToArray())
                .List();

            var failedEntities = submittedImports.ToImportFailedEntities(failedRecords).ToList();
            if (failedEntities.Any())
            {
                _telemetryPublisher.PublishItemsErrorTelemetry("ImportEntitiesFailedException", null, failedEntities);
            }

            // For example, refId X matching two local rows gets -1 as its OutboundId, or is
            // skipped when mustHaveRecord is true.
            foreach (var failed in failedRecords)
            {
                var rowId = -1;
                var localId = failed;
                var matches = submittedImports.Where(x => x.RefId == localId.refId).Select(x => x.Id).ToList();

                // Exactly one match is required, so duplicate RefIds are treated the same as no
                // match.
                if (matches.Count == 1)
                {
                    rowId = matches[0];
                }
                else
                {
                    if (mustHaveRecord)
                    {
                        continue;
                    }
                }

                // The resource format string takes the refId and the display name; each message
                // then follows on its own line.
                var sb = new StringBuilder();
                sb.AppendFormat(errorMessage, failed.refId, failed.displayName).AppendLine();
                foreach (var message in failed.messages)
                {
                    sb.Append(message).AppendLine();
                }
                SyncLogger.Error(sb.ToString());
                // When error tables are absent the failure still appears in the log and still
                // raises HasErrors.
                if (_syncCapabilities.AreErrorTablesPresent)
                {
                    var error = new SyncError
                    {
                        OrganizationId = _edgeAccountingPackageContext.DbCompanyId,
                        SyncLogId = detail.SyncLogId,
                        OutboundTableName = outboundTableName,
                        OutboundId = rowId,
                        OutboundRefId = failed.refId,
                        ErrorComment = string.Empty,
                        CreatedDate = _timeProvider.UtcNow
                    };

                    // SyncError is saved first, so the details below can read its Id.
                    session.Save(error);

                    foreach (var message in failed.messages)
                    {
                        var entity = new SyncErrorDetail
                        {
                            SyncErrorId = error.Id,
                            ErrorMessage = message,
                            CreatedDate = _timeProvider.UtcNow
                        };
                        
                        session.Save(entity);
                    }
                }

                // Set for each record that reaches this point, so a single logged failure is
                // enough to flag the run.
                _syncAgentContext.HasErrors = true;
            }
        }

        /// <summary>
        /// Same result handling as ImportPayableInvoiceUpdates, applied to CompanyNode rows.
        /// </summary>
        private EntityImportSummary ImportCompanyNodes(XmlReader reader, BatchDetail detail)
        {
            var records = reader.GetSubtreeAsEnumerable<responseRecordsRecord>().ToList();

            records.ForEach(x => SyncLogger.InfoFormat("record refid={0} result={1}", x.refId, x.result));

            var failedIds = records.Where(x => x.result == responseRecordsRecordResult.failed).Select(x => x.refId).ToList();
            var alreadyProcessedIds = records.Where(x => x.result == responseRecordsRecordResult.alreadyProcessed).Select(x => x.refId).ToList();
            var importedIds = records.Where(x => x.result == responseRecordsRecordResult.imported).Select(x => x.refId).ToList();

            var failedRecords = records.Where(x => x.result == responseRecordsRecordResult.failed);

            using (var session = NHibernateHelper.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                LogImportEntityFailed<CompanyNode>(failedRecords, Resources.ImportFailedCompanyNode, "OUTBOUNDCOMPANYNODE", detail, session);
                _entityBaseRepository.UpdateImportEntitiesStatusByRefId<CompanyNode>(session, failedIds, detail.SyncLogId, InboundSyncStatus.Error);
                _entityBaseRepository.DeleteProcessedImportEntities<CompanyNode>(session, alreadyProcessedIds);
                _entityBaseRepository.DeleteProcessedImportEntities<CompanyNode>(session, importedIds);
                transaction.Commit();
            }

            return ResponseRecordsRecordExtensions.GetSummary(records, "CompanyNode");
        }

        /// <summary>
        /// Same result handling as ImportPayableInvoiceUpdates, applied to Customer rows.
        /// </summary>
        private EntityImportSummary ImportCustomers(XmlReader reader, BatchDetail detail)
        {
            var records = reader.GetSubtreeAsEnumerable<responseRecordsRecord>().ToList();

            records.ForEach(x => SyncLogger.InfoFormat("record refid={0} result={1}", x.refId, x.result));

            var failedIds = records.Where(x => x.result == responseRecordsRecordResult.failed).Select(x => x.refId).ToList();
            var alreadyProcessedIds = records.Where(x => x.result == responseRecordsRecordResult.alreadyProcessed).Select(x => x.refId).ToList();
            var importedIds = records.Where(x => x.result == responseRecordsRecordResult.imported).Select(x => x.refId).ToList();

            var failedRecords = records.Where(x => x.result == responseRecordsRecordResult.failed);

            using (var session = NHibernateHelper.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                LogImportEntityFailed<Customer>(failedRecords, Resources.ImportFailedVendor, "OUTBOUNDCUSTOMER", detail, session);
                _entityBaseRepository.UpdateImportEntitiesStatusByRefId<Customer>(session, failedIds, detail.SyncLogId, InboundSyncStatus.Error);
                _entityBaseRepository.DeleteProcessedImportEntities<Customer>(session, alreadyProcessedIds);
                _entityBaseRepository.DeleteProcessedImportEntities<Customer>(session, importedIds);
                transaction.Commit();
            }

            return ResponseRecordsRecordExtensions.GetSummary(records, "Customer");
        }

        /// <summary>
        /// Same result handling as ImportPayableInvoiceUpdates, applied to Vendor rows.
        /// </summary>
        private EntityImportSummary ImportVendors(XmlReader reader, BatchDetail detail)
        {
            var records = reader.GetSubtreeAsEnumerable<responseRecordsRecord>().ToList();

            records.ForEach(x => SyncLogger.InfoFormat("record refid={0} result={1}", x.refId, x.result));

            var failedIds = records.Where(x => x.result == responseRecordsRecordResult.failed).Select(x => x.refId).ToList();
            var alreadyProcessedIds = records.Where(x => x.result == responseRecordsRecordResult.alreadyProcessed).Select(x => x.refId).ToList();
            var importedIds = records.Where(x => x.result == responseRecordsRecordResult.imported).Select(x => x.refId).ToList();

            var failedRecords = records.Where(x => x.result == responseRecordsRecordResult.failed);

            using (var session = NHibernateHelper.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                LogImportEntityFailed<Vendor>(failedRecords, Resources.ImportFailedVendor, "OUTBOUNDVENDOR", detail, session);
                _entityBaseRepository.UpdateImportEntitiesStatusByRefId<Vendor>(session, failedIds, detail.SyncLogId, InboundSyncStatus.Error);
                _entityBaseRepository.DeleteProcessedImportEntities<Vendor>(session, alreadyProcessedIds);
                _entityBaseRepository.DeleteProcessedImportEntities<Vendor>(session, importedIds);
                transaction.Commit();
            }

            return ResponseRecordsRecordExtensions.GetSummary(records, "Vendor");
        }

        /// <summary>
        /// Failed payment commands are logged and set to Error. For the refIds collected as
        /// imported, a command is deleted only if a PaymentStatus row already exists for it in this
        /// company; the rest stay in place. With refIds A and B collected and a status stored only
        /// for A, only A's command is deleted.
        /// </summary>
        private EntityImportSummary ImportPaymentCommands(XmlReader reader, BatchDetail detail)
        {
            var records = reader.GetSubtreeAsEnumerable<responseRecordsRecord>().ToList();

            records.ForEach(x => SyncLogger.InfoFormat("record refid={0} result={1}", x.refId, x.result));

            var failedIds = records.Where(x => x.result == responseRecordsRecordResult.failed).Select(x => x.refId).ToList();
            // Records whose result is any or alreadyProcessed are collected here; other results
            // are not.
            var importedIds = records.Where(x => x.result == responseRecordsRecordResult.any || x.result == responseRecordsRecordResult.alreadyProcessed).Select(x => x.refId).ToList();

            var failedRecords = records.Where(x => x.result == responseRecordsRecordResult.failed);

            using (var session = NHibernateHelper.OpenSession())
            using (var tx = session.BeginTransaction())
            {
                LogImportEntityFailed<PaymentCommand>(failedRecords, Resources.ImportFailedPayment, "OUTBOUNDPAYMENTCOMMAND", detail, session);
                _entityBaseRepository.UpdateImportEntitiesStatusByRefId<PaymentCommand>(session, failedIds, detail.SyncLogId, InboundSyncStatus.Error);
                // Runs inside the same transaction, so the lookup and the delete see the same
                // data.
                var alreadyProcessed = GetAlreadyProcessedPaymentIds(session, importedIds);
                _entityBaseRepository.DeleteProcessedImportEntities<PaymentCommand>(session, alreadyProcessed);
                tx.Commit();
            }

            return ResponseRecordsRecordExtensions.GetSummary(records, "PaymentCommand");
        }

        /// <summary>
        /// Returns the refIds from importedIds that already have a PaymentStatus row for this
        /// company, queried in chunks of InClauseMax. A refId can appear several times in the
        /// result when several status rows share it, one per remittance.
        /// </summary>
        private List<string> GetAlreadyProcessedPaymentIds(ISession session, List<string> importedIds)
        {
            var alreadyProcessed = new List<string>();

            // For example, 201 ids take two queries: the first 200, then the one remaining id.
            for (var processed = 0; processed < importedIds.Count; processed += InClauseMax)
            {
                alreadyProcessed.AddRange(
                    session.QueryOver<PaymentStatus>()
                        .Where(
                            x =>
                            x.OrganizationId == _edgeAccountingPackageContext.DbCompanyId &&
                            x.RefId.IsIn(importedIds.Skip(processed).Take(InClauseMax).ToArray()))
                        .Select(x => x.RefId)
                        .List<string>());
            }

            return alreadyProcessed;
        }

        /// <summary>
        /// Applies the vendorPayment records to both the VoidCommand and the VendorPayment tables,
        /// each only when its capability is on. Failures are logged with mustHaveRecord set, so
        /// each failed record is written only for a table holding exactly one row with that refId.
        /// Imported refIds are then deleted from each enabled table.
        /// </summary>
        private EntityImportSummary ImportVendorPayments(XmlReader reader, BatchDetail detail)
        {
            var records = reader.GetSubtreeAsEnumerable<responseRecordsRecord>().ToList();

            records.ForEach(x => SyncLogger.InfoFormat("record refid={0} result={1}", x.refId, x.result));

            var failedIds = records.Where(x => x.result == responseRecordsRecordResult.failed).Select(x => x.refId).ToList();
            var importedIds = records.Where(x => x.result == responseRecordsRecordResult.any || x.result == responseRecordsRecordResult.alreadyProcessed).Select(x => x.refId).ToList();

            // Materialised because the same failed list is enumerated for both tables.
            var failedRecords = records.Where(x => x.result == responseRecordsRecordResult.failed).ToList();

            using (var session = NHibernateHelper.OpenSession())
            using (var tx = session.BeginTransaction())
            {
                // The error status update and the delete run on the same refIds for both tables,
                // whichever table each refId actually belongs to.
                if (_syncCapabilities.CanSyncVoidCommand)
                {
                    LogImportEntityFailed<VoidCommand>(failedRecords, Resources.ImportFailedVoidPayment, "OUTBOUNDVOIDCOMMAND", detail, session, true);
                    _entityBaseRepository.UpdateImportEntitiesStatusByRefId<VoidCommand>(session, failedIds, detail.SyncLogId, InboundSyncStatus.Error);
                    _entityBaseRepository.DeleteProcessedImportEntities<VoidCommand>(session, importedIds);
                }
                if (_syncCapabilities.CanSyncVendorPayments)
                {
                    LogImportEntityFailed<VendorPayment>(failedRecords, Resources.ImportFailedVendorPayment, "OUTBOUNDVENDORPAYMENT", detail, session, true);
                    _entityBaseRepository.UpdateImportEntitiesStatusByRefId<VendorPayment>(session, failedIds, detail.SyncLogId, InboundSyncStatus.Error);
                    _entityBaseRepository.DeleteProcessedImportEntities<VendorPayment>(session, importedIds);
                }

                tx.Commit();
            }

            // One summary covers both entity types, labelled "VendorPayment and VoidCommand".
            return ResponseRecordsRecordExtensions.GetSummary(records, string.Format("{0} and {1}", "VendorPayment", "VoidCommand"));
        }
    }
}
