/*
 * Presents bill sync results to the user. It validates the input, then exports Success and Alert
 * results under the same name the automatic strategy uses. It then shows a results view and awaits
 * it. Unlike the automatic path, the returned workflow status comes from the rendered view instead
 * of always being success.
 */
using System;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Bills.ViewModels;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Core.Extensions;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Bills.Strategy
{
    public class UserFacingBillsResultStrategy : IBillsResultStrategy
    {
        private readonly IResultExporter _resultExporter;
        private readonly IWorkflowRenderer _workflowRenderer;
        private readonly IWorkflowManager _workflowManager;
        private readonly ILogManager _logManager;

        public UserFacingBillsResultStrategy(IResultExporter resultExporter, IWorkflowRenderer workflowRenderer, IWorkflowManager workflowManager, ILogManager logManager)
        {
            _resultExporter = resultExporter;
            _workflowRenderer = workflowRenderer;
            _workflowManager = workflowManager;
            _logManager = logManager;
        }

        public async Task<WorkflowStatus> PresentResultsAsync(ReceiveBillResult[] results)
        {
            // Checked first, so a null array fails before any export is attempted.
            results.RequireNotNull("results");

            await
                _resultExporter.ExportAsync(results, "BillsToQuickBooks",
                    x => x.ReceiveStatus == ReceiveStatus.Success || x.ReceiveStatus == ReceiveStatus.Alert);


            // The view model receives every result, not just failures, along with the workflow and
            // log managers.
            var voidSyncResult =
                await _workflowRenderer.PublishViewAsync(new ReceiveBillsResultsViewModel(results, _workflowManager, _logManager));

            return voidSyncResult.Status;
        }
    }
}
