/*
 * Shows payment download results to the user after first exporting a summary of them.
 * PresentResultsAsync awaits the export, then wraps the results in a view model, publishes it
 * through the workflow renderer and returns only the rendered status. Because the export is
 * awaited first, a failing export propagates its exception and the view is never published.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.Strategy;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Payments.Domain;
using Melvivex.Shadow.Client.Payments.ViewModels;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.Strategy
{
    /// <summary>
    /// Adds no members of its own; it fixes the generic result type to PaymentDownResult.
    /// </summary>
    public interface IPaymentsDownResultsPresentationStrategy : IResultsPresentationStrategy<PaymentDownResult>
    {
    }

    [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
    [SuppressMessage("ReSharper", "UnusedMember.Global")]
    public class UserFacingPaymentsDownResultsPresentationStrategy : IPaymentsDownResultsPresentationStrategy
    {
        private readonly IWorkflowRenderer _workflowRenderer;
        private readonly IWorkflowManager _workflowManager;
        private readonly ILogManager _logManager;
        private readonly IResultExporter _resultExporter;

        public UserFacingPaymentsDownResultsPresentationStrategy(IWorkflowRenderer workflowRenderer, IWorkflowManager workflowManager, ILogManager logManager, IResultExporter resultExporter)
        {
            _workflowRenderer = workflowRenderer;
            _workflowManager = workflowManager;
            _logManager = logManager;
            _resultExporter = resultExporter;
        }

        /// <summary>
        /// An empty array still goes through the export and the view.
        /// </summary>
        public async Task<WorkflowStatus> PresentResultsAsync(PaymentDownResult[] results)
        {

            //DOWN CONFIRM - just want to log this stuff for now, nothing else to do
            await LogPaymentDownHistory(results);

            var vm = new PaymentsDownResultsViewModel(results, _workflowManager, _logManager);

            var result = await _workflowRenderer.PublishViewAsync(vm);

            // Only the status of the render result is returned to the caller.
            return result.Status;
        }

        private async Task LogPaymentDownHistory(IEnumerable<PaymentDownResult
            > results)
        {
            // Null-conditional access lets a result with no payment, vendor or bank account export
            // null fields instead of throwing, but a null result element would throw. ToArray
            // materializes the rows before the call, and the predicate matches rows whose status
            // is Provisioned or DownloadFailed.
            await _resultExporter.ExportAsync(results.Select(x => new
            {
                Status = x.PaymentStatus,
                PaymentStatusMessage = x.PaymentStatusMessage,
                VendorName = x.MelvivexPayment?.Vendor?.DisplayName,
                BankAccountName = x.MelvivexPayment?.BankAccount?.DisplayName,
                PaymentMethod = x.MelvivexPayment?.PaymentMethod,
                CheckNumber = x.MelvivexPayment?.CheckNumber,
                CheckDate = x.MelvivexPayment?.CheckDate,
                Amount = x.MelvivexPayment?.Amount

            }).ToArray(), "PaymentsToQuickBooks", x => x.Status == ReceiveStatus.Provisioned || x.Status == ReceiveStatus.DownloadFailed);
        }

    }
}
