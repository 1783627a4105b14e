/*
 * Lets the user pick which bills to receive. GetSelectedDocuments wraps each available bill in a
 * view model with the validator and shows a selection view built from items, accounts, package
 * classes and the user's bill-age setting. It then waits for the user. Afterwards it shows a
 * loading view and turns the choice back into Bill objects through the workflow manager.
 */
namespace Melvivex.Shadow.Client.Bills.Strategy
{
    using System.Linq;
    using System.Threading.Tasks;
    using Melvivex.Shadow.Client.Bills.ViewModels;
    using Melvivex.Shadow.Client.Common.ViewModels;
    using Melvivex.Shadow.Client.Integration.ViewModels;
    using Melvivex.Shadow.Client.Integration.Workflow;
    using Melvivex.Shadow.Domain.Sync;
    using Melvivex.Shadow.Domain.Sync.Services;
    using Melvivex.Shadow.Domain.Sync.Validators;
    using RalveVio.Core.Log;

    public class UserInputBillSelectionStrategy : IBillsSelectionStrategy
    {
        private readonly IWorkflowRenderer _workflowRenderer;
        private readonly IWorkflowManager _workflowManager;
        private readonly BillDownValidator _billDownValidator;
        private readonly IPackageClassProvider _packageClassProvider;
        private readonly ILogManager _logManager;
        private readonly IUserSettings _userSettings;
        private readonly IRecentSyncTimesService _recentSyncTimesService;
        private readonly IDocumentExclusionService _documentExclusionService;

        public UserInputBillSelectionStrategy(IWorkflowRenderer workflowRenderer, IWorkflowManager workflowManager, BillDownValidator billDownValidator, IPackageClassProvider packageClassProvider, ILogManager logManager, IUserSettings userSettings, IRecentSyncTimesService recentSyncTimesService, IDocumentExclusionService documentExclusionService)
        {
            _workflowRenderer = workflowRenderer;
            _workflowManager = workflowManager;
            _billDownValidator = billDownValidator;
            _packageClassProvider = packageClassProvider;
            _logManager = logManager;
            _userSettings = userSettings;
            _recentSyncTimesService = recentSyncTimesService;
            this._documentExclusionService = documentExclusionService;
        }


        public async Task<WorkflowResult<Bill[]>> GetSelectedDocuments(Bill[] availableDocuments, PackageItem[] items, GlAccount[] accounts)
        {
            var packageClasses = _packageClassProvider.GetPackageClasses();

            // The lambda receives a new maximum bill age, stores it on the user settings and hands
            // those same settings back to the view model.
            var siteSelectionViewModel = new BillsDownSelectionViewModel(availableDocuments.Select(x => new BillDownViewModel(x, _billDownValidator)), items, accounts, packageClasses, _workflowManager, Properties.Resources.BillsDownHeaderText, Properties.Resources.ReceiveBillsButtonText, _logManager, _userSettings.MaxBillAgeDays, _recentSyncTimesService.GetLastLocalSyncTimeForType(SyncType.BillsDown), s =>
                {
                    _userSettings.MaxBillAgeDays = s;
                    return _userSettings;
                }, _documentExclusionService, _userSettings);

            // Awaits the user's choice; nothing below runs until the view completes.
            var selectionResult = await _workflowRenderer.PublishViewAsync(siteSelectionViewModel);

            // Shown only after the selection view has returned, while the chosen bills are
            // prepared.
            _workflowRenderer.PublishLoadingView(CommunicatingSystem.Melvivex, Properties.Resources.ReceivingBillsMessage);

            // Each selected view model is reduced to its Bill inside RunAsync.
            var syncedBills = await _workflowManager.RunAsync(() => selectionResult.Result.Select(x => x.Bill).ToArray());

            // The status comes from the selection view and the bills from RunAsync, so a caller
            // reads both from one result.
            return new WorkflowResult<Bill[]>(selectionResult.Status, syncedBills);
        }
    }
}
