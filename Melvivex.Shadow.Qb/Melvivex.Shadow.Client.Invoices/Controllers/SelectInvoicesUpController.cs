/*
 * Builds the list of open or voided QuickBooks invoices that the user may upload, shows it, and
 * turns the user's choice back into domain invoices. While a loading view is shown, the workflow
 * manager runs the whole preparation. It fetches invoice headers, matches each to a customer by
 * client reference id, asks the duplicate provider which invoices already exist and filters those
 * out. It then marks excluded trading partners, validates the rest and copies ids from matching
 * existing invoices. A timestamp is recorded after each stage, and the view's result is mapped to
 * invoices with AutoMapper's static Mapper.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using FluentValidation;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Client.Integration.Telemetry;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Invoices.Providers;
using Melvivex.Shadow.Client.Invoices.ViewModels;
using Melvivex.Shadow.Client.StringResources.Properties;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Extensions;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Sync.Validators.Invoices;
using RalveVio.Core.Log;
using Resources = Melvivex.Shadow.Client.Invoices.Properties.Resources;

#endregion

namespace Melvivex.Shadow.Client.Invoices.Controllers
{
  public class SelectInvoicesUpController : ISelectInvoicesUpController
  {
    private readonly IMelvivexCustomerProvider _customerProvider;
    private readonly IDuplicateInvoiceProvider _invoiceProvider;
    private readonly ILogManager _logManager;
    private readonly IMessenger _messenger;
    private readonly IDocumentExclusionService _documentExclusionService;
    private readonly IRecentSyncTimesService _recentSyncTimesService;
    private readonly IUserSettings _userSettings;
    private readonly IOpenInvoiceProvider _openInvoiceProvider;
    private readonly SelectInvoiceUpValidator _selectInvoiceUpValidator;
    private readonly ITradingPartnerExclusionService _tradingPartnerExclusionService;
    private readonly IWorkflowManager _workflowManager;
    private readonly IWorkflowRenderer _workflowRenderer;

    public SelectInvoicesUpController(SelectInvoiceUpValidator selectInvoiceUpValidator,
      IMelvivexCustomerProvider customerProvider,
      IOpenInvoiceProvider openInvoiceProvider,
      IDuplicateInvoiceProvider invoiceProvider,
      IWorkflowManager workflowManager,
      IWorkflowRenderer workflowRenderer,
      ILogManager logManager,
      ITradingPartnerExclusionService tradingPartnerExclusionService,
      IMessenger messenger,
      IDocumentExclusionService documentExclusionService,
      IRecentSyncTimesService recentSyncTimesService,
      IUserSettings userSettings)
    {
      _selectInvoiceUpValidator = selectInvoiceUpValidator;
      _customerProvider = customerProvider;
      _openInvoiceProvider = openInvoiceProvider;
      _invoiceProvider = invoiceProvider;
      _workflowManager = workflowManager;
      _workflowRenderer = workflowRenderer;
      _logManager = logManager;
      _tradingPartnerExclusionService = tradingPartnerExclusionService;
      _messenger = messenger;
      _documentExclusionService = documentExclusionService;
      _recentSyncTimesService = recentSyncTimesService;
      _userSettings = userSettings;
    }

    public async Task<WorkflowResult<Invoice[]>> GetSelectedInvoicesAsync()
    {
      _workflowRenderer.PublishLoadingView(CommunicatingSystem.QuickBooks, Resources.CheckingForOpenInvoices);

      var viewModel = await _workflowManager.RunAsync(() =>
      {
        // The header query is bounded by the user's MaxInvoiceAgeDays setting, which the view
        // model below can change.
        var invoicesFromQb = _openInvoiceProvider.GetOpenOrVoidedInvoiceHeaders(_userSettings.MaxInvoiceAgeDays);

        _workflowManager.Timestamp("SelectInvoicesUpControllerGetSelectionViewModelGetOpenOrVoidedInvoiceHeaders",
          WorkTypeEnum.ExternalSystemQuery, "Returned {0} invoice headers.", invoicesFromQb.Length);

        var customers = _customerProvider.GetEntities();

        _workflowManager.Timestamp("SelectInvoicesUpControllerGetSelectionViewModelGetEntities",
          WorkTypeEnum.ServiceQuery, "Returned {0} customers.", customers.Count());

        // A header whose customer has no match gets Guid.Empty rather than null. SingleOrDefault
        // throws if two customers share the same ClientReferenceId.
        foreach (var invoice in invoicesFromQb)
          invoice.Customer.Id = customers.SingleOrDefault(c => c.ClientReferenceId == invoice.Customer.ClientReferenceId)?.Id ?? Guid.Empty;

        _workflowManager.Timestamp("SelectInvoicesUpControllerGetSelectionViewModelAssign customer IDs",
          WorkTypeEnum.Compute);

        // Only copies holding number, customer, total and memo are passed to the duplicate check.
        // ToList runs that query once, so the result can be reused for both filtering and id
        // assignment.
        var invoicesWithIds = _invoiceProvider.GetExistingInvoices(invoicesFromQb
          .Where(i => i.Customer.Id.HasValue)
          .Select(i => new Invoice {InvoiceNumber = i.InvoiceNumber, Customer = i.Customer, TotalAmount = i.TotalAmount, Memo = i.Memo})).ToList();

        _workflowManager.Timestamp("SelectInvoicesUpControllerGetSelectionViewModelGetExistingInvoices",
          WorkTypeEnum.ServiceQuery);

        // Materialised as an array because the same invoice objects are then flagged, validated
        // and given ids in place before being handed to the view model.
        var invoices = invoicesFromQb.FilterOutExisting(invoicesWithIds).ToArray();

        _tradingPartnerExclusionService.SetIsExcluded(invoices.Select(x => x.Customer));

        invoices.ValidateEntityWithAlerts(_selectInvoiceUpValidator);

        AssignIdsFromVpInvoices(invoices, invoicesWithIds);

        // Reports the number of invoices left after filtering, next to the number of customers
        // loaded.
        _messenger.Send(new SingleValueTelemetryMessage(new
        {
          invoicesCount = invoices.Count(),
          customerCount = customers.Count()
        })
        {
          ContextId = TelemetryContextProvider.ContextId,
          Session = TelemetryContextProvider.TelemetrySession,
          Name = "InvoiceContextInitialize"
        });

        // The lambda lets the view model change the age window: it stores the new day count in the
        // user settings and returns those settings. The last local InvoiceUp sync time is passed
        // in for display.
        var vm = new InvoiceSelectionViewModel(invoices, Resources.InvoicesUpHeaderText, Resources.UploadInvoicesButtonText, _workflowManager, _logManager,
          _userSettings.MaxInvoiceAgeDays, _recentSyncTimesService.GetLastLocalSyncTimeForType(SyncType.InvoiceUp),
          s =>
          {
            _userSettings.MaxInvoiceAgeDays = s;
            return _userSettings;
          },
          _documentExclusionService,
          _userSettings);

        _workflowManager.Timestamp("SelectInvoicesUpControllerGetSelectionViewModelExcludeValidateCreateViewModel", WorkTypeEnum.Compute);

        return vm;
      });

      // Awaits the user's selection, returned as InvoiceViewModel items inside a workflow result.
      // The whole result is then mapped to Invoice[].
      var result = await _workflowRenderer.PublishViewAsync<InvoiceViewModel[]>(viewModel);

      return Mapper.Map<WorkflowResult<Invoice[]>>(result);
    }

    /// <summary>
    /// For each invoice, collects the existing headers it equals by Invoice.Equals. No match leaves
    /// Guid.Empty, and exactly one match copies that header's Id. For example, if invoice 1001
    /// equals two headers, it gets no id, is marked invalid with an alert, and error telemetry is
    /// sent.
    /// </summary>
    public void AssignIdsFromVpInvoices(IEnumerable<Invoice> unassignedInvoices,
      IEnumerable<IInvoiceHeader> invoicesWithIds)
    {
      unassignedInvoices.ToList().ForEach(invoice =>
      {
        // The query is lazy, so Count and SingleOrDefault below each enumerate invoicesWithIds
        // again.
        var matchingVpInvoices = invoicesWithIds.Where(x => invoice.Equals(x));

        if (matchingVpInvoices.Count() < 2)
          invoice.Id = matchingVpInvoices.SingleOrDefault()?.Id ?? Guid.Empty; // if one or zero -- fine, pass id to assign to invoices, if >1, can't assign and need to flag
        else
        {
          invoice.IsValid = false;
          invoice.AlertMessage = PublicResources.QbInvoiceMatchesMultipleVpInvoices;
          // This goes through the static Messenger.Default, unlike the injected _messenger used in
          // GetSelectedInvoicesAsync.
          Messenger.Default.Send(new SingleValueTelemetryMessage(new
          {
            message = "QbInvoiceMatchesMultipleVpInvoices",
            invoiceNumber = invoice.InvoiceNumber,
            isVoid = invoice.IsVoid,
            invoiceCustomerId = invoice.Customer?.Id
          })
          {
            ContextId = TelemetryContextProvider.ContextId,
            Session = TelemetryContextProvider.TelemetrySession,
            Name = "error"
          });
        }
      });
    }
  }
}
