/*
 * Reports the outcome of an automatic bill sync without asking the user: it exports the results,
 * builds a summary view model and broadcasts it over the messenger. Success and Alert results go
 * to the export, only Error results become detail rows, and the summary counts Alert and Error
 * together as failures. The method reports workflow success whatever the individual results were.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Core.Extensions;

namespace Melvivex.Shadow.Client.Bills.Strategy
{
    public class AutomaticBillResultStrategy :
        IBillsResultStrategy
    {
        private readonly IResultExporter _resultExporter;
        private readonly IMessenger _messenger;

        private readonly IDocumentExclusionService _documentExclusionService;

        public AutomaticBillResultStrategy(IResultExporter resultExporter,
                                            IMessenger messenger,
                                            IDocumentExclusionService documentExclusionService)
        {
            _resultExporter = resultExporter;
            _messenger = messenger;
            _documentExclusionService = documentExclusionService;
        }


        public async Task<WorkflowStatus> PresentResultsAsync(ReceiveBillResult[] results)
        {
            // Awaited before the summary is built, because the summary reads the exporter's
            // successful and failed record file paths.
            await
                _resultExporter.ExportAsync(results, "BillsToQuickBooks",
                    x => x.ReceiveStatus == ReceiveStatus.Success || x.ReceiveStatus == ReceiveStatus.Alert);

            // Only Error results get a detail row, so Alert results are counted as failures below
            // but get no row of their own.
            var resultsViewModels =
                results.Where(x => x.ReceiveStatus == ReceiveStatus.Error)
                       .Select(
                           x =>
                           new AutoSyncDocumentDetailViewModel (
                               x.ReceiveStatus == ReceiveStatus.Success, x.InfoMessage, x.ClientReferenceId, x.MelvivexId, x.CreatedDate,
                               x.InvoiceNumber, x.VendorName,
                               "Vendor",
                               _documentExclusionService, _messenger)).ToList();


            // Example: three Success bills of 10, 20 and 5, one Alert and two Error give a success
            // count of 3, a total of 35, a failure count of 3 and two detail rows.
            var viewModel = new AutoSyncResultViewModel(
                "Bills To QuickBooks",
                string.Empty,
                results.Count(r => r.ReceiveStatus == ReceiveStatus.Success),
                results.Where(r => r.ReceiveStatus == ReceiveStatus.Success).Sum(r => r.AmountValue),
                results.Count(r => r.ReceiveStatus == ReceiveStatus.Alert || r.ReceiveStatus == ReceiveStatus.Error),
                _resultExporter.SuccessfulRecordsFilePath,
                _resultExporter.FailedRecordsFilePath,
                resultsViewModels, _messenger);

            _messenger.Send(viewModel);

            return WorkflowStatus.Success;
        }
    }
}
