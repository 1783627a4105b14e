/*
 * Builds the list of QuickBooks bills offered for upload and returns the user's choice.
 * GetSelectedBillsAsync shows a loading view, then, inside the workflow manager, reads open unpaid
 * QuickBooks bills and Melvivex bills fetched with MaxBillAgeDays. It filters the first set
 * against the second, flags excluded vendors, validates, links bills to Melvivex Ids through
 * AssignIdsFromVpBills and sends telemetry counts. The resulting view model is published and the
 * user's answer is mapped to a Bill array result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Bills.Providers;
using Melvivex.Shadow.Client.Bills.ViewModels;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Client.Integration.Telemetry;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Extensions;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Sync.Validators.Bills;
using RalveVio.Core.Log;
using Bill = Melvivex.Shadow.Domain.Sync.Bill;
using Resource = Melvivex.Shadow.Client.Bills.Properties.Resources;
using ValidatorExtensions = Melvivex.Shadow.Domain.Sync.ValidatorExtensions;

namespace Melvivex.Shadow.Client.Bills.Controllers
{
    public class SelectBillsUpController : ISelectBillsUpController
    {
        private readonly IWorkflowManager _workflowManager;
        private readonly IWorkflowRenderer _workflowRenderer;
        private readonly IAccountingPackageOpenBillsProvider _billsProvider;
        private readonly IMelvivexBillProvider _melvivexBillProvider;
        private readonly ILogManager _logManager;
        private readonly SelectBillUpValidator _selectBillUpValidator;
        private readonly ITradingPartnerExclusionService _tradingPartnerExclusionService;
        private readonly IDocumentExclusionService _documentExclusionService;
        private readonly IMessenger _messenger;
        private readonly IRecentSyncTimesService _recentSyncTimesService;
        private readonly IUserSettings _userSettings;

        public SelectBillsUpController(IWorkflowManager workflowManager, IWorkflowRenderer workflowRenderer, IAccountingPackageOpenBillsProvider billsProvider,
            IMelvivexBillProvider melvivexBillProvider, ILogManager logManager, SelectBillUpValidator selectBillUpValidator, ITradingPartnerExclusionService tradingPartnerExclusionService, 
            IDocumentExclusionService documentExclusionService, IMessenger messenger, IRecentSyncTimesService recentSyncTimesService, IUserSettings userSettings)
        {
            _workflowManager = workflowManager;
            _workflowRenderer = workflowRenderer;
            _billsProvider = billsProvider;
            _melvivexBillProvider = melvivexBillProvider;
            _logManager = logManager;
            _selectBillUpValidator = selectBillUpValidator;
            _tradingPartnerExclusionService = tradingPartnerExclusionService;
            _documentExclusionService = documentExclusionService;
            _messenger = messenger;
            _recentSyncTimesService = recentSyncTimesService;
            _userSettings = userSettings;
        }

        public async Task<WorkflowResult<Melvivex.Shadow.Domain.Sync.Bill[]>> GetSelectedBillsAsync()
        {
            _workflowRenderer.PublishLoadingView(CommunicatingSystem.QuickBooks, Resource.CheckingForOpenBills);
            var model =
                await
                    _workflowManager.RunAsync(
                        () =>
                        {
                            // Both sources are materialized once with ToArray, so filtering,
                            // validation and Id matching all work on the same fixed lists instead
                            // of querying the providers again.
                            var openQbBills = _billsProvider.GetOpenUnpaidBills().ToArray();
                            var vpBills = _melvivexBillProvider.GetBills(_userSettings.MaxBillAgeDays).ToArray();
                            var availableBills = openQbBills.FilterOutExisting(vpBills).ToArray();

                            _tradingPartnerExclusionService.SetIsExcluded(availableBills.Select(x => x.Vendor));
                            availableBills.ValidateEntityWithAlerts(_selectBillUpValidator);
                            availableBills.ValidateUniqueness(
                                Melvivex.Shadow.Client.StringResources.Properties.PublicResources
                                    .BillsUpUniquenessAlertMessage);
                            // Id matching runs after validation, so a bill that matches several
                            // Melvivex bills ends up invalid even if it passed the validators, and
                            // it is counted as invalid in the telemetry below.
                            AssignIdsFromVpBills(availableBills, vpBills);

                            _messenger.Send(
                                        new SingleValueTelemetryMessage(new
                                        {
                                            validCount = availableBills.Count(x => x.IsValid),
                                            invalidCount = availableBills.Count(x => !x.IsValid)
                                        })
                                        {
                                            ContextId = TelemetryContextProvider.ContextId,
                                            Session = TelemetryContextProvider.TelemetrySession,
                                            Name = "BillsUpAvailable"
                                        });

                            // The callback lets the view write a new MaxBillAgeDays into user
                            // settings and get the settings object back; the last local BillsUp
                            // sync time is passed in as well.
                            return new BillsUpSelectionViewModel(availableBills, Resource.BillsUpHeaderText,
                                Resource.UploadBillsButtonText, _workflowManager, _logManager, _userSettings.MaxBillAgeDays, _recentSyncTimesService.GetLastLocalSyncTimeForType(SyncType.BillsUp),
                                s => { _userSettings.MaxBillAgeDays = s; return _userSettings; }, _documentExclusionService, _userSettings);
                        });
            var selectionResult =
                await _workflowRenderer.PublishViewAsync(model);
            // Relies on a static AutoMapper mapping from the view's selection result to a
            // WorkflowResult of Bill array.
            var mapped = Mapper.Map<WorkflowResult<Melvivex.Shadow.Domain.Sync.Bill[]>>(selectionResult);
            return mapped;
        }

        /// <summary>
        /// Matches each QuickBooks bill against Melvivex bills that are Equal to it and pass
        /// WithinInterval on DocumentDate with 30. No match sets Id to Guid.Empty, one match copies
        /// that bill's Id, and two or more make the bill invalid with an alert and an error
        /// telemetry event. Example: if two Melvivex bills are Equal and pass the date check, the
        /// count is 2, so the else branch runs and Id is left untouched.
        /// </summary>
        public void AssignIdsFromVpBills(IEnumerable<Bill> unassignedBills, IEnumerable<Bill> billsWithIds)
        {
            int daysDifference = 30;
            // Every bill with fewer than two matches has its Id overwritten, so a bill with no
            // match is reset to Guid.Empty even if it already carried an Id.
            unassignedBills.ToList().ForEach(bill => {
                Bill[] vpBills = billsWithIds.Where(x => bill.Equals(x) && bill.DocumentDate.WithinInterval(x.DocumentDate, daysDifference)).ToArray();
                 // A count below 2 means zero or one match, so SingleOrDefault cannot throw here:
                 // zero gives null and falls back to Guid.Empty.
                 if (vpBills.Count() < 2)
                    bill.Id = vpBills.SingleOrDefault()?.Id ?? Guid.Empty;
                else
                {
                    bill.IsValid = false;
                    bill.AlertMessage = Melvivex.Shadow.Client.StringResources.Properties.PublicResources.QbBillMatchesMultipleVpBills;
                    // Sent through Messenger.Default rather than the injected messenger; the
                    // payload carries the invoice number, void flag and vendor Id, and the
                    // null-conditional keeps a bill without a vendor from throwing.
                    Messenger.Default.Send(
                        new SingleValueTelemetryMessage(new
                        {
                            message = "QbBillMatchesMultipleVpBills",
                            invoiceNumber = bill.InvoiceNumber,
                            isVoid = bill.IsVoid,
                            vendorId = bill.Vendor?.Id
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
