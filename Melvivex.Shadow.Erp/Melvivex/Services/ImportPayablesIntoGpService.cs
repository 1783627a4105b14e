/*
 * Imports vendor invoices into a single GP payables batch named for the current day. Each invoice
 * is then archived or flagged in the queue, and a telemetry message with success and failure
 * counts is published. The batch header must be created first. If that fails, the method returns
 * false before it touches any invoice or publishes telemetry.
 */
namespace Melvivex.Services
{
    #region usings

    using System;
    using System.Collections.Generic;
    using log4net;
    using Logging;
    using Shadow.Adapter.Shared.Services;
    using RalveVio.Core.CodeContracts;
    using Shadow.Core.Shadow.DataInterface;
    using Shadow.Dynamics.Logging.MessageBodies;
    using Shadow.Dynamics.Repositories;

    #endregion

    public class ImportPayablesIntoGpService : IImportPayablesIntoErpService
    {
        private readonly IDynamicsGPRepository _dynamicsGpRepository;
        private readonly ISqlGPRepository _sqlGpRepository;
        private readonly GpTelemetryPublisher _telemetryPublisher;
        private readonly ILog _log;


        public ImportPayablesIntoGpService(IDynamicsGPRepository dynamicsGpRepository, ISqlGPRepository sqlGpRepository, 
                                            GpTelemetryPublisher telemetryPublisher)
        {
            dynamicsGpRepository.RequireNotNull("dynamicsGpRepository");
            sqlGpRepository.RequireNotNull("sqlGpRepository");

            _dynamicsGpRepository = dynamicsGpRepository;
            _sqlGpRepository = sqlGpRepository;
            _telemetryPublisher = telemetryPublisher;
            _log = LogManager.GetLogger(GetType());
        }

        public bool ImportPayables(List<ErpInvoiceFromVendor> ids)
        {
            ids.RequireNotNull("ids");

            // The batch name is the prefix followed by today's two-digit month, day and year, so
            // all imports made on one day share a batch name.
            var batchName = string.Format("VPAP_{0:MMddyy}", DateTime.Today);

            _log.InfoFormat("Importing {0} Payables into Batch {1}", ids.Count, batchName);

            if (!_dynamicsGpRepository.CreateBatchHeaderRecordForInboundPayables(batchName))
            {
                _log.Info("Failed to create GP batch");
                return false;
            }

            var importSuccess = 0;
            var importFail = 0;
            var hasFailures = false;

            // Each invoice is handled on its own: a failure marks that invoice invalid and the
            // loop moves on to the rest.
            foreach (var toArchive in ids)
            {
                _log.InfoFormat("Processing InboundOpenPayable. ID: {0}", toArchive.Id);

                int errorCode;
                if (_dynamicsGpRepository.InsertInboundPayableIntoBatch(batchName, toArchive, out errorCode))
                {
                    _sqlGpRepository.ArchiveInQueueOpenPayable(toArchive.Id, "ImportSuccess", batchName);
                    importSuccess++;
                }
                else
                {
                    // The eConnect error code from the failed insert is looked up as a
                    // description, which becomes the invoice's invalid reason.
                    var eConnectErrorDescription = _sqlGpRepository.GetEConnectErrorDescription(errorCode);
                    _sqlGpRepository.UpdateInQueueOpenPayableValidity(toArchive.Id, false, reasonInvalid: string.Format("Import failed: {0}", eConnectErrorDescription));
                    hasFailures = true;
                    importFail++;
                }
            }

            // With 3 invoices, of which 2 import and 1 fails, Data holds 2 and 1, ImportSuccessful
            // is false and the method returns false. An empty list still creates the header,
            // publishes 0 and 0, and returns true.
            var messageBody = new ImportPayablesIntoGpMessageBody
            {
                ImportSuccessful = !hasFailures,
                Data = new Dictionary<string, object>
                {
                    { "ImportSuccess", importSuccess },
                    { "ImportFailed", importFail }
                }
            };

            _telemetryPublisher.PublishSingleValueTelemetryMessage("InvoicesFromVendorsSubmitted", messageBody);

            return !hasFailures;
        }
    }
}
