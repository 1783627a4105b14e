/*
 * Reports the outcome of sending payments to QuickBooks. The results are first exported through
 * the result exporter. A detail view model is then built for each failed payment. Finally, one
 * summary view model is sent through the messenger, inside the workflow manager's RunAsync. The
 * export step runs before any detail text is read. The method returns Passed whatever the
 * individual outcomes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Common.Strategy;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Payments.Domain;
using Melvivex.Shadow.Client.Payments.Properties;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Extensions;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.Client.Payments.Strategy
{
    public class AutomaticPaymentsDownResultsStrategy : IPaymentsDownResultsPresentationStrategy
    {
        private readonly IMessenger _messenger;
        private readonly IResultExporter _resultExporter;
        private readonly IWorkflowManager _workflowManager;
        private readonly IDocumentExclusionService _documentExclusionService;
        
        public AutomaticPaymentsDownResultsStrategy(IMessenger messenger, IResultExporter resultExporter, IWorkflowManager workflowManager, IDocumentExclusionService documentExclusionService)
        {
            _messenger = messenger;
            _resultExporter = resultExporter;
            _workflowManager = workflowManager;
            _documentExclusionService = documentExclusionService;
        }

        public async Task<WorkflowStatus> PresentResultsAsync(PaymentDownResult[] results)
        {
            await LogPaymentDownHistory(results);

            // Only Error results become details, so the success flag passed first is always false
            // here. A result with no payment gets Guid.Empty and the current time. string.Join
            // treats a null message as empty: an AlertMessage of null with a ResultMessage of
            // "Timeout" gives " Timeout".
            List<AutoSyncDocumentDetailViewModel> autoSyncResultDetails = results
                .Where(x => x.PaymentStatus == ReceiveStatus.Error)
                .Select(x => new AutoSyncDocumentDetailViewModel(
                    x.PaymentStatus == ReceiveStatus.Success,
                    string.Join(" ", x.MelvivexPayment?.AlertMessage, x.MelvivexPayment?.ResultMessage),
                    x.MelvivexPayment?.ClientReferenceId,
                    x.MelvivexPayment?.Id ?? Guid.Empty,
                    x.MelvivexPayment?.CheckDate ?? DateTime.Now,
                    x.MelvivexPayment?.CheckNumber,
                    x.MelvivexPayment?.Vendor?.Name,
                    "Vendor", _documentExclusionService, _messenger))
                .ToList();

            // Worked example: three Success results with amounts 10, 20 and a missing payment give
            // a count of 3 and a sum of 30, because the missing payment counts as 0. One Warning
            // plus one Error gives an attention count of 2, but only the Error result appears in
            // the detail list.
            await _workflowManager.RunAsync(() => _messenger.Send(new AutoSyncResultViewModel(Resources.AutoSyncPaymentsDownSyncType,
                    string.Empty,
                    results.Count(r=>r.PaymentStatus == ReceiveStatus.Success),
                    results.Where(r => r.PaymentStatus == ReceiveStatus.Success).Sum(r => r.MelvivexPayment?.Amount ?? 0.00m),
                    results.Count(PaymentNeedsAttention()),
                    _resultExporter.SuccessfulRecordsFilePath,
                    _resultExporter.FailedRecordsFilePath, autoSyncResultDetails, _messenger)));

            return WorkflowStatus.Passed;
        }

        private async Task LogPaymentDownHistory(IEnumerable<PaymentDownResult> results)
        {
            // The null-conditional call skips any result that has no payment. This step comes
            // before the projection below, which reads AlertMessage and ResultMessage.
            results
                .ForEach(x => x.MelvivexPayment?.FlattenEntityAndChildDocumentResults(x.MelvivexPayment?.Remittances));

            // Each result is flattened into an anonymous row for the file named
            // "PaymentsToQuickBooks". The predicate passes Success and Warning rows. Error and any
            // other status fail it. The summary later reads the exporter's successful and failed
            // file paths.
            await _resultExporter.ExportAsync(results
                .Select(x => new {Status = x.PaymentStatus, Message = string.Join(" ", x.MelvivexPayment?.AlertMessage, x.MelvivexPayment?.ResultMessage), Vendor = x.MelvivexPayment?.Vendor?.DisplayName, BankAccount = x.MelvivexPayment?.BankAccount?.DisplayName, x.MelvivexPayment?.PaymentMethod, x.MelvivexPayment?.CheckNumber, x.MelvivexPayment?.CheckDate, x.MelvivexPayment?.Amount})
                .ToArray(),
                "PaymentsToQuickBooks", x => x.Status == ReceiveStatus.Success || x.Status == ReceiveStatus.Warning);
        }

        /// <summary>
        /// Warning and Error both count as needing attention. This delegate is used only for the
        /// summary count, not for choosing detail rows.
        /// </summary>
        private static Func<PaymentDownResult, bool> PaymentNeedsAttention()
        {
            return r => r.PaymentStatus == ReceiveStatus.Warning || r.PaymentStatus == ReceiveStatus.Error;
        }
    }
}
