/*
 * ParsePayload reads the payload once, forward only, with a single XmlReader. It finds the
 * response element, then dispatches on every later element by local name, handing the same reader,
 * positioned on that element, to the matching step. Record results go through HandleRecords to a
 * handler chosen by record type. Each of the three export lists goes through Import with its own
 * importer and processor pair, and a validation list goes to HandleValidationErrors. The only
 * state these steps share is the HasErrors flag on the sync agent context, which this class sets
 * but never clears, so one failing step marks the whole run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using log4net;
using Melvivex.ContextData;
using Melvivex.Extensions;
using Melvivex.Shadow.Core.Shadow.DataInterface;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Handlers.RequestGenerators;
using Melvivex.Shadow.Dynamics.Handlers.ResponseHandlers;
using Melvivex.Shadow.Dynamics.Importers;
using Melvivex.Shadow.Dynamics.Processors;
using Melvivex.Shadow.Dynamics.Repositories;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Dynamics.SyncAdapters
{
    /// <summary>
    /// Walks a bulk response: the import results of each record type go to that type's response
    /// handler, the exported vendor payments, customer payments and invoices from vendors are
    /// imported and then processed into GP, and validation errors mark the sync as failed.
    /// </summary>
    public class BulkResponseParser : IBulkResponseParser
    {
        /// <summary>
        /// The record types of the response's import results and the domain types they answer.
        /// </summary>
        private static readonly Dictionary<string, Type> RecordTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
        {
            {"vendor", typeof(GPVendor)},
            {"payableInvoice", typeof(GPPayable)},
            {"customer", typeof(GPCustomer)},
            {"receivableInvoice", typeof(GPReceivable)},
            {"paymentCommand", typeof(GPPaymentCommand)},
            {"vendorPayment", typeof(GPVendorPayment)},
            {"bankAccount", typeof(GPCheckbook)}
        };

        /// <summary>
        /// Keyed by domain type. HandleRecords reads it with the indexer, so any type in
        /// RecordTypes that arrives in a payload needs an entry here, or the lookup throws
        /// KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<Type, ISyncResponseHandler> _responseHandlers;
        private readonly IPayloadImporter<GPPayableCheck, responseExportResultsVendorPaymentsVendorPayment> _paymentHistoryImporter;
        private readonly IPayloadImporter<GPPaymentFromCustomer, responseExportResultsPaymentsFromCustomersPaymentFromCustomer> _paymentFromCustomerImporter;
        private readonly IPayloadImporter<ErpInvoiceFromVendor, responseExportResultsInvoicesFromVendorsInvoiceFromVendor> _invoiceFromVendorImporter;
        private readonly IPayloadProcessor<GPPayableCheck> _paymentHistoryProcessor;
        private readonly IPayloadProcessor<GPPaymentFromCustomer> _paymentFromCustomerProcessor;
        private readonly IPayloadProcessor<ErpInvoiceFromVendor> _invoiceFromVendorProcessor;
        private readonly ISyncAgentContext _syncAgentContext;
        private readonly IGPConnectionContextData _gpConnectionContextData;
        private readonly ILog _log;

        public BulkResponseParser(IEnumerable<ISyncResponseHandler> responseHandlers,
            IPayloadImporter<GPPayableCheck, responseExportResultsVendorPaymentsVendorPayment> paymentHistoryImporter,
            IPayloadImporter<GPPaymentFromCustomer, responseExportResultsPaymentsFromCustomersPaymentFromCustomer> paymentFromCustomerImporter,
            IPayloadImporter<ErpInvoiceFromVendor, responseExportResultsInvoicesFromVendorsInvoiceFromVendor> invoiceFromVendorImporter,
            IPayloadProcessor<GPPayableCheck> paymentHistoryProcessor,
            IPayloadProcessor<GPPaymentFromCustomer> paymentFromCustomerProcessor,
            IPayloadProcessor<ErpInvoiceFromVendor> invoiceFromVendorProcessor,
            ISyncAgentContext syncAgentContext,
            IGPConnectionContextData gpConnectionContextData)
        {
            // The handler list is required because it is mapped straight away; the importers and
            // processors are stored as given.
            responseHandlers.RequireNotNull("responseHandlers");

            // The table built here is what HandleRecords indexes by the domain type found in
            // RecordTypes.
            _responseHandlers = responseHandlers.Map(SyncOptions.SupportedSyncTypes);
            _paymentHistoryImporter = paymentHistoryImporter;
            _paymentFromCustomerImporter = paymentFromCustomerImporter;
            _invoiceFromVendorImporter = invoiceFromVendorImporter;
            _paymentHistoryProcessor = paymentHistoryProcessor;
            _paymentFromCustomerProcessor = paymentFromCustomerProcessor;
            _invoiceFromVendorProcessor = invoiceFromVendorProcessor;
            _syncAgentContext = syncAgentContext;
            _gpConnectionContextData = gpConnectionContextData;
            _log = LogManager.GetLogger(GetType());
        }

        public void ParsePayload(Stream payload, string payloadValue, int syncRequestId)
        {
            payload.RequireNotNull("payload");

            // DTD processing is prohibited and no resolver is set, so a payload carrying a DTD
            // makes the reader throw XmlException and no external resource is fetched. CloseInput
            // keeps its default of false, so disposing the reader leaves the caller's stream open.
            using (var reader = XmlReader.Create(payload, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                // Parsing starts only at the namespace-qualified response element; everything
                // before it is passed over.
                if (!reader.ReadToFollowing("response", "http://www.melvivex.com/interchange/response"))
                {
                    // A payload with no response element is not treated as an error: it is logged
                    // at info level and HasErrors stays as it was.
                    _log.InfoFormat("Payload of sync request {0} holds no response.", syncRequestId);
                    return;
                }

                // Read walks the tree in document order, so elements are matched at any depth
                // below response, not only as direct children.
                while (reader.Read())
                {
                    if (reader.NodeType != XmlNodeType.Element)
                    {
                        continue;
                    }

                    // Matching uses the local name only, and the element's namespace is not
                    // compared. An element with any other name is ignored, but its children are
                    // still visited.
                    switch (reader.LocalName)
                    {
                        case "records":
                            HandleRecords(reader, syncRequestId, payloadValue);
                            break;
                        case "vendorPayments":
                            // Each export list pairs an importer with the processor for the same
                            // domain type, so the first generic argument of Import must match in
                            // both.
                            Import(_paymentHistoryImporter, _paymentHistoryProcessor, reader, syncRequestId, payloadValue);
                            break;
                        case "paymentsFromCustomers":
                            Import(_paymentFromCustomerImporter, _paymentFromCustomerProcessor, reader, syncRequestId, payloadValue);
                            break;
                        case "invoicesFromVendors":
                            Import(_invoiceFromVendorImporter, _invoiceFromVendorProcessor, reader, syncRequestId, payloadValue);
                            break;
                        case "validationErrors":
                            HandleValidationErrors(reader, syncRequestId);
                            break;
                    }
                }
            }
        }

        private void HandleRecords(XmlReader reader, int syncRequestId, string payloadValue)
        {
            // A missing type attribute becomes an empty string, which matches no RecordTypes key,
            // so that block is skipped instead of throwing. The lookup ignores case: "Vendor" and
            // "vendor" both map to GPVendor.
            var recordType = reader.GetAttribute("type") ?? string.Empty;
            Type domainType;
            if (!RecordTypes.TryGetValue(recordType, out domainType))
            {
                _log.InfoFormat("Skipping results of unknown record type '{0}'.", recordType);
                // Skip moves the reader past the whole unknown block, so ParsePayload never
                // dispatches its children.
                reader.Skip();
                return;
            }

            // The chosen handler gets the reader on the records element, together with the request
            // id and the raw payload text.
            _responseHandlers[domainType].HandleResponse(reader, syncRequestId, payloadValue);
        }

        /// <summary>
        /// Records are processed into GP only after the importer queued them.
        /// </summary>
        private void Import<T1, T2>(IPayloadImporter<T1, T2> importer, IPayloadProcessor<T1> processor, XmlReader reader, int syncRequestId, string payloadValue)
            where T1 : ErpDomainBase where T2 : class
        {
            // Read once and passed to both the importer and the processor, so both steps see the
            // same setting.
            var isSyncToGp = _gpConnectionContextData.CanSyncFromMelvivexDownToErp;
            var result = importer.Import(syncRequestId, reader, payloadValue, isSyncToGp);
            // A failed import is logged and flags the run, and processing is skipped for this list
            // only. ParsePayload then carries on with the next element.
            if (!result.IsSuccess)
            {
                _log.Error(result.ErrorMessage);
                _syncAgentContext.HasErrors = true;
                return;
            }

            // The processor always runs after a successful import. The second argument is false
            // when ImportedItems is null or empty; an empty vendorPayments list, for example,
            // gives Process(id, false, isSyncToGp).
            processor.Process(syncRequestId, result.ImportedItems != null && result.ImportedItems.Any(), isSyncToGp);
        }

        private void HandleValidationErrors(XmlReader reader, int syncRequestId)
        {
            // A self-closing validationErrors element means there were none, so the run is not
            // flagged.
            if (reader.IsEmptyElement)
            {
                return;
            }

            // An element with content flags the run as failed before the errors are read, even if
            // no responseValidationError is found inside it.
            _syncAgentContext.HasErrors = true;
            foreach (var error in reader.GetSubtreeAsEnumerable<responseValidationError>())
            {
                // Each error is logged with its type and text, and logging does not stop the
                // parse.
                _log.ErrorFormat("Sync request {0} validation error. Type: {1} Reason: {2}", syncRequestId, error.type, error.Value);
            }
        }
    }
}
