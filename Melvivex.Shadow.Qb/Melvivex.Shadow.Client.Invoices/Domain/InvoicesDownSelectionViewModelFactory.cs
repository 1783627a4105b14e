/*
 * Builds the selection screen's view model for downloading invoices from the given invoices and
 * package items. Each call reads the active tax codes, the tax rates and groups, the maximum
 * invoice age setting and the last local invoice sync time, so the view model holds the
 * configuration as it stood when it was created. Each invoice is wrapped in its own
 * InvoiceDownViewModel, and all of them share the one select validator. The constructor only
 * stores the services that Make later uses.
 */
using System.Linq;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Sync.Validators.Invoices;
using Melvivex.Shadow.Client.Invoices.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Invoices.Domain
{
    public class InvoicesDownSelectionViewModelFactory
    {
        private readonly InvoiceDownValidator _invoiceDownValidator;
        private readonly IWorkflowManager _workflowManager;
        private readonly ITaxCodeProvider _taxCodeProvider;
        private readonly ITaxRateProvider _taxRateProvider;
        private readonly ILogManager _logManager;
        private readonly IDocumentExclusionService _documentExclusionService;
        private readonly IRecentSyncTimesService _recentSyncTimesService;
        private readonly SelectInvoicesDownValidator _selectInvoicesDownValidator;
        private readonly IUserSettings _userSettings;

        public InvoicesDownSelectionViewModelFactory(InvoiceDownValidator invoiceDownValidator,
            IWorkflowManager workflowManager,
            ITaxCodeProvider taxCodeProvider,
            ITaxRateProvider taxRateProvider,
            ILogManager logManager,
            IDocumentExclusionService documentExclusionService, 
            IRecentSyncTimesService recentSyncTimesService, 
            SelectInvoicesDownValidator selectInvoicesDownValidator,
            IUserSettings userSettings)
        {
            _invoiceDownValidator = invoiceDownValidator;
            _workflowManager = workflowManager;
            _taxCodeProvider = taxCodeProvider;
            _taxRateProvider = taxRateProvider;
            _logManager = logManager;
            _documentExclusionService = documentExclusionService;
            _recentSyncTimesService = recentSyncTimesService;
            _selectInvoicesDownValidator = selectInvoicesDownValidator;
            _userSettings = userSettings;
        }

        public  InvoicesDownSelectionViewModel Make(Invoice[] invoices, PackageItem[] items)
        {
            // The Select below dereferences invoices, so it is checked here before any provider is
            // called.
            invoices.RequireNotNull("invoices");

            var taxCodes = _taxCodeProvider.GetAllActive();
            var taxRatesAndGroups = _taxRateProvider.GetAllTaxRatesAndGroups();

            // The arguments are positional, so their order must match the view model's constructor
            // exactly, with items first and the two delegates and services last.
            return new InvoicesDownSelectionViewModel(items
                , _invoiceDownValidator
                , _workflowManager
                , _logManager
                , invoices.Select(i => new InvoiceDownViewModel(i, _selectInvoicesDownValidator)).ToArray()
                , taxCodes
                , taxRatesAndGroups.ToArray()
                , _userSettings.MaxInvoiceAgeDays
                , _recentSyncTimesService.GetLastLocalSyncTimeForType(SyncType.Invoice),
                (s) =>
                {
                    // The callback writes the new maximum age into the shared settings object and
                    // returns that same object. Later reads of MaxInvoiceAgeDays through this
                    // settings instance then see the value the view model set.
                    _userSettings.MaxInvoiceAgeDays = s;
                    return _userSettings;
                }
                , _documentExclusionService, 
                _userSettings);
        }
    }
}
