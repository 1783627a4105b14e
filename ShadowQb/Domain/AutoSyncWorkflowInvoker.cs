/*
 * Runs the enabled automatic syncs in priority order on each timer tick, then shows their combined
 * results and checks for an application update. Results arrive in two ways: sync activities report
 * AutoSyncResultViewModel messages through the messenger, and cancelled activities are added
 * directly by ExecuteSyncActivity. Both land in one shared list, which is rendered once per tick
 * and then replaced with an empty one. Only after the results view is published and the renderer
 * deactivated does the update check run, and it may ask the application to close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Common.Enums;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Service;
using Melvivex.Shadow.ViewModels;
using Melvivex.ShadowClient.Client.AppUpdate;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Utility;
using AutoSyncSettings = Melvivex.Shadow.Domain.Sync.AutoSyncSettings;

namespace Melvivex.Shadow.Domain;

public class AutoSyncWorkflowInvoker
{
    private readonly IEnabledAutoSyncSettings _settings;
    private readonly IWorkflowRenderer _workflowRenderer;
    private readonly IUpdateControllerFactory _updateControllerFactory;
    private readonly IMessenger _messenger;
    private readonly global::RalveVio.Core.VpAuth.IVpSession _vpSession;
    private readonly IAutoSyncResultsViewModelFactory _viewModelFactory;
    private readonly IBillsDownAutoSyncFactory _billsDownAutoSyncFactory;
    private readonly ISyncActivityFactory _syncActivityFactory;
    private readonly ICurrentTaskSynchronizationContext _currentTaskSynchronizationContext;
    private readonly PaymentReceiptsUpAutoSyncFactory _paymentReceiptsUpAutoSyncFactory;
    private readonly PaymentsDownAutoSyncFactory _paymentsDownAutoSyncFactory;
    private readonly PaymentReceiptsDownAutoSyncFactory _paymentReceiptsDownAutoSyncFactory;
    private readonly PaymentHistoriesUpAutoSyncFactory _paymentHistoriesUpAutoSyncFactory;

    /// <summary>
    /// Collects every sync result for the current tick. It is filled by the messenger handler and
    /// by cancelled activities, and emptied by CleanupResults.
    /// </summary>
    private List<AutoSyncResultViewModel> _syncCompletedMessages = new List<AutoSyncResultViewModel>();

    /// <summary>
    /// Only the messenger is checked for null here, because the constructor uses it at once to
    /// register the result handler.
    /// </summary>
    public AutoSyncWorkflowInvoker(IEnabledAutoSyncSettings settings, IWorkflowRenderer workflowRenderer, IUpdateControllerFactory updateControllerFactory, GalaSoft.MvvmLight.Messaging.IMessenger messenger, global::RalveVio.Core.VpAuth.IVpSession vpSession, IAutoSyncResultsViewModelFactory viewModelFactory, IBillsDownAutoSyncFactory billsDownAutoSyncFactory, ISyncActivityFactory syncActivityFactory, ICurrentTaskSynchronizationContext currentTaskSynchronizationContext, PaymentReceiptsUpAutoSyncFactory paymentReceiptsUpAutoSyncFactory, PaymentsDownAutoSyncFactory paymentsDownAutoSyncFactory, PaymentReceiptsDownAutoSyncFactory paymentReceiptsDownAutoSyncFactory, PaymentHistoriesUpAutoSyncFactory paymentHistoriesUpAutoSyncFactory)
    {
        messenger.RequireNotNull("messenger");

        _settings = settings;
        _workflowRenderer = workflowRenderer;
        _updateControllerFactory = updateControllerFactory;
        _messenger = messenger;
        _vpSession = vpSession;
        _viewModelFactory = viewModelFactory;
        _syncActivityFactory = syncActivityFactory;
        _paymentReceiptsUpAutoSyncFactory = paymentReceiptsUpAutoSyncFactory;
        _currentTaskSynchronizationContext = currentTaskSynchronizationContext;
        _paymentsDownAutoSyncFactory = paymentsDownAutoSyncFactory;
        _paymentReceiptsDownAutoSyncFactory = paymentReceiptsDownAutoSyncFactory;
        _paymentHistoriesUpAutoSyncFactory = paymentHistoriesUpAutoSyncFactory;
        _billsDownAutoSyncFactory = billsDownAutoSyncFactory;
        // The handler reads the field on each message, so after CleanupResults replaces the list,
        // new results go into the new one.
        messenger.Register<AutoSyncResultViewModel>(this,
            message => { _syncCompletedMessages.Add(message); });
    }


    public async Task TimerElapsedAsync()
    {
        try
        {
            // A null result from the settings becomes an empty array. Sorting by AutoSyncPriority
            // sets the order the syncs run in, since RunAutoSyncs awaits each one before starting
            // the next.
            var enabledAutoSyncs = (_settings.GetEnabledAutoSyncs() ?? new AutoSyncSettings.AutoSyncSetting[0])
                .OrderBy(x => x.AutoSyncPriority).ToArray();
            if (enabledAutoSyncs.Any())
                await RunAutoSyncs(enabledAutoSyncs);
            // This runs even when no sync is enabled, so a view is still built from whatever the
            // list holds, possibly nothing.
            var viewModel = _viewModelFactory.Make(_syncCompletedMessages);

            _workflowRenderer.InitializeWithoutTimestamp();
            await _workflowRenderer.PublishViewWithoutTimestampAsync<EmptyWorkflowResult>((IAsyncViewModel<EmptyWorkflowResult>)viewModel);
            // If ExistingWorkflowInProgressException is thrown before this line, the collected
            // results are not cleared and remain in the list for the next tick.
            CleanupResults();
            _workflowRenderer.Deactivate();
            // The update check runs only after the results view has been published and the
            // renderer deactivated.
            var appUpdateResult = await CheckForUpdatesAsync();
            if (appUpdateResult.CloseApp)
                _messenger.Send(new Client.GeneralSettings.Messages.CloseApplicationMessage());
        }
        catch (ExistingWorkflowInProgressException)
        {
            // Only this exception type is handled; any other exception leaves the method
            // unhandled.
            await Core.Messaging.NotificationManager.AlertAsync(Properties.Resources.AutoSyncCancelledHeader,
                Properties.Resources.AutoSyncCancelledMessage);
        }
    }

    private void CleanupResults()
    {
        // Assigns a new empty list instead of clearing the existing one.
        _syncCompletedMessages = Enumerable.Empty<AutoSyncResultViewModel>().ToList();
    }

    private async Task RunAutoSyncs(System.Collections.Generic.IEnumerable<AutoSyncSettings.AutoSyncSetting>
        enabledAutoSyncs)
    {
        // ControllerName holds an AutoSyncType value. Each case builds a fresh controller and
        // pairs it with the label shown in a result entry if that sync is cancelled.
        foreach (var syncWorkflow in enabledAutoSyncs.Select(x => x.ControllerName))
            switch (syncWorkflow)
            {
                case AutoSyncSettings.AutoSyncType.PaymentsUp:
                    await ExecuteSyncActivity(_paymentReceiptsUpAutoSyncFactory.Make(), "Payment Receipts To Melvivex");
                    break;
                case AutoSyncSettings.AutoSyncType.PaymentsDown:
                    await ExecuteSyncActivity(_paymentsDownAutoSyncFactory.Make(), "Payments To QuickBooks");
                    break;
                case AutoSyncSettings.AutoSyncType.PaymentReceiptsDown:
                    await ExecuteSyncActivity(_paymentReceiptsDownAutoSyncFactory.Make(), "Payment Receipts to QuickBooks");
                    break;
                case AutoSyncSettings.AutoSyncType.PaymentHistoriesUp:
                    await ExecuteSyncActivity(_paymentHistoriesUpAutoSyncFactory.Make(), "Recorded Payments To Melvivex");
                    break;
                case AutoSyncSettings.AutoSyncType.BillsDown:
                    await ExecuteSyncActivity(_billsDownAutoSyncFactory.Make(), "Bills To Quickbooks");
                    break;
                default:
                    // An unmatched type stops the remaining syncs. TimerElapsedAsync does not
                    // catch this exception, so the results view for that tick is never shown.
                    throw new ArgumentOutOfRangeException();
            }
    }

    private async Task<UpdateResults> CheckForUpdatesAsync()
    {
        // Resolve runs on the scheduler returned by the synchronization-context helper.
        // ContinueWith wraps RunAsync, producing a task of a task, so the value is awaited twice:
        // here for the outer task and below for the UpdateResults. If Resolve fails, task.Result
        // rethrows its error wrapped in an AggregateException.
        var controller = await Task.Factory
            .StartNew(() => _updateControllerFactory.Resolve(_vpSession), CancellationToken.None, TaskCreationOptions.None, _currentTaskSynchronizationContext.GetCurrentSynchronizationContext()).ContinueWith(task => task.Result.RunAsync());

        var result = await controller;
        return result;
    }

    private async Task ExecuteSyncActivity(IWorkflowController controller, string syncActivity)
    {
        try
        {
            // Each activity is created as Retained and marked as an automatic sync.
            await _syncActivityFactory.Make(controller, ActivityType.Retained, SyncType.Auto).ExecuteAsync();
        }
        catch (Client.Integration.Workflow.AutoSyncCancellationException ex)
        {
            // A cancellation becomes a result entry with the activity label, the exception
            // message, zero counts and amounts, empty strings and no document details, so it still
            // appears in the summary. Other exceptions pass through to the caller.
            _syncCompletedMessages.Add(new AutoSyncResultViewModel(syncActivity, ex.Message, 0, 0m, 0, string.Empty,
                string.Empty, new List<AutoSyncDocumentDetailViewModel>(), _messenger));
        }
    }
}
