/*
 * Presents automatic payment-history sync results without user interaction. It folds remittance
 * results into each payment, exports one row per payment through the result exporter, and builds
 * detail view models for payments with warnings. It then sends a summary view model through the
 * messenger. The export is awaited before the summary is built because the summary reads the
 * exporter's successful and failed file paths.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Common.Strategy;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Extensions;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.Client.Payments.Strategy.AutoSync
{
    public class AutomaticPaymentHistoryResultsStrategy : IPaymentHistoryResultPresentationStrategy
    {
        private readonly IResultExporter _resultExporter;
        private readonly IMessenger _messenger;
        private readonly IDocumentExclusionService _documentExclusionService;

        public AutomaticPaymentHistoryResultsStrategy
            (IResultExporter resultExporter, IMessenger messenger, IDocumentExclusionService documentExclusionService)
        {
            _resultExporter = resultExporter;
            _messenger = messenger;
            _documentExclusionService = documentExclusionService;
        }

        public async Task<WorkflowStatus> PresentResultsAsync(Payment[] results)
        {
            // Runs before any ResultStatus or message is read below, so the export, the details
            // and the counts all see the flattened results.
            results.ForEach(x => x.FlattenEntityAndChildDocumentResults(x.Remittances));

            await _resultExporter.ExportAsync(
                results
                    .Select(x =>
                        new
                        {
                            Status = x.ResultStatus,
                            Result = string.Join(" ", x.AlertMessage, x.ResultMessage),
                            Vendor = x.Vendor?.DisplayName,
                            BankAccount = x.BankAccount?.DisplayName,
                            PaymentMethod = x.PaymentMethod,
                            CheckNumber = x.CheckNumber,
                            IssuedAt = x.CheckDate,
                            Amount = x.Amount
                        }).ToArray(),
                "RecordQuickBooksPaymentsOnMelvivex",
                x => x.Status == ResultsStatusEnum.Success);

            var details = results
                .Where(x => x.ResultStatus == ResultsStatusEnum.Warnings)
                .Select(x => new AutoSyncDocumentDetailViewModel(
                                x.IsValid,
                                string.Join(" ", x.AlertMessage, x.ResultMessage),
                                x.ClientReferenceId,
                                x.Id,
                                x.DocumentDate,
                                x.CheckNumber,
                                x.Vendor?.Name,
                                "Vendor",
                                _documentExclusionService,
                                _messenger))
                .ToList();

            // The failure count combines Invalid and Warnings, while only Success amounts are
            // summed. For example, Success amounts of 10, 20 and 30 plus one Warnings and one
            // Invalid give 3, 60 and 2.
            _messenger.Send(new AutoSyncResultViewModel("Recorded Payments To Melvivex", string.Empty,
                results.Count(r => r.ResultStatus == ResultsStatusEnum.Success),
                results.Where(r => r.ResultStatus == ResultsStatusEnum.Success).Sum(r => r.Amount),
                results.Count(r => r.ResultStatus == ResultsStatusEnum.Invalid || r.ResultStatus == ResultsStatusEnum.Warnings),
                _resultExporter.SuccessfulRecordsFilePath,
                _resultExporter.FailedRecordsFilePath,
                details,
                _messenger));

            // Returns Succeeded even when every payment failed; failures are reported through the
            // export and the summary, not through the workflow status.
            return WorkflowStatus.Succeeded;
        }
    }
}
