/*
 * Gathers the bills available for the chosen vendors, fills in their details, validates them,
 * reports valid and invalid counts as telemetry, and passes them to a selection strategy.
 * GetSelectedBillsAsync first shows a loading view and then awaits three work units through the
 * workflow manager in turn: active items, GL accounts, then the bill array. The items and accounts
 * from the first two steps feed both the detail assignment and the final strategy call, so they
 * are awaited before the bills are built.
 */
namespace Melvivex.Shadow.Client.Bills.Controllers
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading.Tasks;

    using GalaSoft.MvvmLight.Messaging;


    using Melvivex.Shadow.Client.Bills.Properties;
    using Melvivex.Shadow.Client.Bills.Providers;
    using Melvivex.Shadow.Client.Bills.Strategy;
    using Melvivex.Shadow.Client.Common.ViewModels;
    using Melvivex.Shadow.Client.Integration.Bus;
    using Melvivex.Shadow.Client.Integration.ViewModels;
    using Melvivex.Shadow.Client.Integration.Workflow;
    using Melvivex.Shadow.Domain.Sync;
    using Melvivex.Shadow.Domain.Sync.Services;
    using Melvivex.Shadow.Domain.Sync.Validators;

    /// <summary>
    /// Controller responsible for selecting bills from Melvivex companies to Shadow books.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1649:FileNameMustMatchTypeName", Justification = "Reviewed. Suppression is OK here.")]
    public class SelectBillsDownController : ISelectBillsDownController
    {
        private readonly BillDownValidator _billDownValidator;

        private readonly IAvailableMelvivexBillsProvider _availableMelvivexBillsWithDetailsProvider;

        private readonly IWorkflowManager _workflowManager;

        private readonly IWorkflowRenderer _workflowRenderer;

        private readonly IItemService _itemService;

        private readonly IMessenger _messenger;

        private readonly IGlAccountProvider _glAccountProvider;

        private readonly IBillDetailProvider _billDetailProvider;

        private readonly IBillsSelectionStrategy _selectionStrategy;

        public SelectBillsDownController(
            BillDownValidator billDownValidator,
            IAvailableMelvivexBillsProvider availableMelvivexBillsWithDetailsProvider, 
            IWorkflowManager workflowManager,
            IWorkflowRenderer workflowRenderer,
            IItemService itemService,
            IMessenger messenger,
            IGlAccountProvider glAccountProvider,
            IBillDetailProvider billDetailProvider,
            IBillsSelectionStrategy selectionStrategy)
        {
            _billDownValidator = billDownValidator;
            _availableMelvivexBillsWithDetailsProvider = availableMelvivexBillsWithDetailsProvider;
            _workflowManager = workflowManager;
            _workflowRenderer = workflowRenderer;
            _itemService = itemService;
            _messenger = messenger;
            _glAccountProvider = glAccountProvider;
            _billDetailProvider = billDetailProvider;
            _selectionStrategy = selectionStrategy;
        }

        /// <summary>
        /// Gets all <see cref="Bill"/>s to be processed, provided indirectly by the user.
        /// </summary>
        /// <param name="vendors">
        /// The selected <see cref="Vendor"/>s to retrieve bills for.
        /// </param>
        /// <returns>
        /// The selected <see cref="Bill"/>s.
        /// </returns>
        public async Task<WorkflowResult<Bill[]>> GetSelectedBillsAsync(Vendor[] vendors)
        {
            // The loading view is published before any workflow runs, so it is shown while items,
            // accounts and bills are fetched.
            _workflowRenderer.PublishLoadingView(
                CommunicatingSystem.Shadow, 
                Resources.BillsDownLoading);

            // Items and accounts are awaited one after the other, and each result is reused twice:
            // once in AssignDetailsToBills and again in the strategy call.
            var items = await _workflowManager.RunAsync(GetItems);
            var accounts = await _workflowManager.RunAsync(GetAccounts);

            var billsWithDetails = await _workflowManager.RunAsync(
                () =>
                {
                    // ToArray fixes the sequence once, so detail assignment, validation and both
                    // counts below work on the same bill instances.
                    var availableBills = _availableMelvivexBillsWithDetailsProvider.GetAvailableBills(vendors).ToArray();
                    _billDetailProvider.AssignDetailsToBills(
                       availableBills,
                       vendors,
                       items,
                       accounts);

                    // Validation comes after details are assigned, and the IsValid counts below
                    // are read after validation has run.
                    availableBills.ValidateEntityWithAlerts(_billDownValidator);

                    // The two counts always add up to the array length; for example, 5 bills with
                    // 3 valid give BillsValid 3 and BillsInvalid 2.
                    _messenger.Send(new SingleValueTelemetryMessage(new { BillsValid = availableBills.Count(x => x.IsValid), BillsInvalid = availableBills.Count(x => !x.IsValid) })
                                        {
                                            ContextId = TelemetryContextProvider.ContextId,
                                            Session = TelemetryContextProvider.TelemetrySession,
                                            Name = "BillsDownAvailable"
                                        });


                    // Invalid bills are not filtered out here; the whole array, valid and invalid,
                    // goes on to the selection strategy.
                    return availableBills;
                });

            // The strategy receives the same items and accounts that were used for detail
            // assignment, and its result becomes the method's workflow result.
            return await _selectionStrategy.GetSelectedDocuments(billsWithDetails, items, accounts);
        }

        /// <summary>
        /// Passed to RunAsync as a method group, so the item lookup runs inside the workflow
        /// manager.
        /// </summary>
        private PackageItem[] GetItems()
        {
            return _itemService.GetAllActiveItems();
        }

        /// <summary>
        /// Passed to RunAsync in the same way as GetItems, to supply the GL accounts.
        /// </summary>
        private GlAccount[] GetAccounts()
        {
            return _glAccountProvider.GetPackageGlAccounts();
        }
    }
}
