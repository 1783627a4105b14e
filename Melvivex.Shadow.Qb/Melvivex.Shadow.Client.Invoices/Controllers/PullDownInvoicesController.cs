/*
 * Drives the invoice pull-down as one workflow run: pair customers, let the user select invoices
 * for them, turn each selection into invoices, then add those. The status from each step decides
 * whether the run ends, restarts at pairing or moves on.
 */
using System.Linq;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Invoices.Properties;
using log4net;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Invoices.Controllers
{
    public class PullDownInvoicesController : IWorkflowController
    {
        private readonly AddInvoicesDownController _addInvoicesDownController;
        private readonly SelectInvoicesDownController _selectInvoicesDownController;
        private readonly InvoicesDownPairedCustomersController _invoicesDownPairedCustomersController;
        private readonly IWorkflowRenderer _renderer;
        private readonly ILog _log;

        public PullDownInvoicesController(AddInvoicesDownController addInvoicesDownController, SelectInvoicesDownController selectInvoicesDownController, InvoicesDownPairedCustomersController invoicesDownPairedCustomersController, IWorkflowRenderer renderer, ILogManager logManager)
        {
            _addInvoicesDownController = addInvoicesDownController;
            _selectInvoicesDownController = selectInvoicesDownController;
            _invoicesDownPairedCustomersController = invoicesDownPairedCustomersController;
            _renderer = renderer;
            // logManager is checked before GetLogger is called on it, and the logger is keyed by
            // the runtime type.
            logManager.RequireNotNull("logManager");
            _log = logManager.GetLogger(GetType());
        }

        public async Task<WorkflowStatus> RunAsync()
        {
            _log.Info("PullDownInvoicesAsync");
            // The header is set and the renderer initialized once per run, before the loop, so a
            // restart at pairing does not reinitialize it.
            _renderer.HeaderTitle = Resources.WorkflowHeader;
            _renderer.Initialize();
            // The loop repeats only when invoice selection reports End, and every other path
            // returns.
            while (true)
            {
                var customersResult = await _invoicesDownPairedCustomersController.GetPairedCustomersAsync();
                // Any pairing status other than Continue, such as Cancel, ends the run with that
                // status.
                if (customersResult.Status != WorkflowStatus.Continue)
                {
                    return customersResult.Status;
                }

                var invoicesResult = await _selectInvoicesDownController.GetSelectedInvoicesAsync(customersResult.Result);

                if (invoicesResult.Status == WorkflowStatus.Cancel)
                {
                    return invoicesResult.Status;
                }
                if (invoicesResult.Status == WorkflowStatus.End)
                {
                    continue;
                }
                // An empty selection ends the run with Continue and skips the add step.
                if (invoicesResult.Result != null && invoicesResult.Result.Length == 0)
                {
                    return WorkflowStatus.Continue;
                }


                // Each selected item's MakeInvoices result becomes one element of the array passed
                // to the add step.
                var invoiceDownloadSummaryViewModels = invoicesResult.Result.Select(r => r.MakeInvoices()).ToArray();

                var addInvoiceResult = await _addInvoicesDownController.AddInvoicesAsync(invoiceDownloadSummaryViewModels);

                // The add step's status becomes the run's result, so adding ends the run.
                return addInvoiceResult;
            }
        }
    }
}
