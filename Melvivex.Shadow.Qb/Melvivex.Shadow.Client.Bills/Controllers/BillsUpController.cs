/*
 * Uploads selected bills as a chain of continuations: authorization wraps bill selection, which
 * feeds vendor linking, then the push, then the results handler. Each step returns a
 * WorkflowStatus and calls the next step only when it proceeds, so an Abort, a Stepback or a
 * non-Ok status ends the chain and travels back out unchanged. Vendor linking replaces vendors on
 * the selected Bill objects themselves, so the push sends the paired vendors. Permission failures
 * are tagged with an operation description and rethrown.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Bills.Authorizers;
using Melvivex.Shadow.Client.Bills.Properties;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Core.Services;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Bills.Controllers
{
    public class BillsUpController : IWorkflowController
    {
        private readonly ISelectBillsUpController _selectBillsUpController;
        private readonly IWorkflowManager _workflowManager;
        private readonly IWorkflowRenderer _renderer;
        private readonly IPushBillsUpController _pushBillsUpController;
        private readonly IBillsUpPairedVendorsController _billsUpPairedVendorsController;
        private readonly IBillsUpResultsHandler _billsUpResultsHandler;
        private readonly IBillsUpAuthorizer _authorizer;

        public BillsUpController(ISelectBillsUpController selectBillsUpController,
            IWorkflowManager workflowManager,
            IWorkflowRenderer renderer,
            IPushBillsUpController pushBillsUpController,
            IBillsUpPairedVendorsController billsUpPairedVendorsController,
            IBillsUpResultsHandler billsUpResultsHandler,
            IBillsUpAuthorizer authorizer)
        {
            _selectBillsUpController = selectBillsUpController;
            _workflowManager = workflowManager;
            _renderer = renderer;
            _pushBillsUpController = pushBillsUpController;
            _billsUpPairedVendorsController = billsUpPairedVendorsController;
            _billsUpResultsHandler = billsUpResultsHandler;
            _authorizer = authorizer;
        }

        public async Task<WorkflowStatus> RunAsync()
        {
            // Set up before any step runs, because PushBills later publishes a loading view
            // through this same renderer.
            _renderer.Initialize();

            try
            {
                // Nesting fixes the order select, link, push, handle results; the pushed results
                // are copied to an array before the handler receives them.
                return await _authorizer.AuthorizeAsync(() =>
                    SelectBillsToPush(selectedBills =>
                        LinkMelvivexVendors(selectedBills, () =>
                            PushBills(selectedBills, pushed => _billsUpResultsHandler.HandleResultsAsync(pushed.ToArray())))));
            }
            catch (AccountingPackagePermissionsException x)
            {
                // The caught exception gets an operation description and is then rethrown with its
                // original stack trace.
                x.OperationDescription = Resources.QuickBooksAddBillsAuthFail;
                throw;
            }
        }

        private async Task<WorkflowStatus> SelectBillsToPush(Func<Bill[], Task<WorkflowStatus>> continuationAsync)
        {
            var result = await _selectBillsUpController.GetSelectedBillsAsync();

            if (result.Status == WorkflowStatus.Abort)
                return WorkflowStatus.Abort;

            if (result.Status == WorkflowStatus.Stepback)
                return WorkflowStatus.Stepback;

            // A null or empty selection counts as Stepback, so the push is never run with nothing
            // to send.
            if (result.Result == null || !result.Result.Any())
                return WorkflowStatus.Stepback;

            // The array is shared by the linking and push steps, so vendor replacements made
            // during linking are seen by the push.
            var selectedBills = result.Result.ToArray();

            return await continuationAsync(selectedBills);
        }

        private async Task<WorkflowStatus> LinkMelvivexVendors(Bill[] bills, Func<Task<WorkflowStatus>> continuationAsync)
        {
            // fetch all the distinct vendors attached to the bills selected
            var vendors = await _workflowManager.RunAsync(() => (from b in bills where b.Vendor.LinkStatus == LinkStatus.Pending select b.Vendor).Distinct(new GenericComparer<Vendor>(v => v.ClientReferenceId)).ToArray());

            // Only vendors whose link is Pending are collected, one per ClientReferenceId; three
            // bills where two share a pending vendor give two vendors. With none pending, pairing
            // is skipped.
            if (vendors.Any() == false) return await continuationAsync();

            var paired = await _billsUpPairedVendorsController.GetPairedVendorsAsync(vendors);

            // Abort, Stepback or any other non-Ok status returns here, and no bills are pushed.
            if (paired.Status != WorkflowStatus.Ok)
                return paired.Status;

            await _workflowManager.RunAsync(() =>
            {
                foreach (var bill in bills)
                {
                    // SingleOrDefault throws if two paired vendors share a ClientReferenceId; a
                    // bill with no match keeps its existing vendor.
                    var matching = paired.Result.SingleOrDefault(v => v.ClientReferenceId == bill.Vendor.ClientReferenceId);

                    if (matching != null)
                    {
                        bill.Vendor = matching;
                    }
                }
            });

            return await continuationAsync();
        }

        private async Task<WorkflowStatus> PushBills(Bill[] bills, Func<System.Collections.Generic.IEnumerable<PushBillResult>, Task<WorkflowStatus>> continuationAsync)
        {
            var pushResult = await _workflowManager.RunAsync(() =>
            {
                // The loading view is shown inside the managed run, just before the push starts.
                _renderer.PublishLoadingView(CommunicatingSystem.Vault, Resources.UploadingBillsMessage);
                return _pushBillsUpController.PushBills(bills);
            });

            // The handler's status becomes the result of the whole workflow.
            return await continuationAsync(pushResult);
        }
    }
}
