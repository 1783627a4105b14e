/*
 * Runs the database update behind a wait screen. It builds a please-wait view model tied to this
 * instance and publishes it through the messenger. It then synchronously upgrades the database
 * objects and fills in any missing sync filter settings. The whole sequence runs on the calling
 * thread, so the call returns only after both steps finish or one of them throws.
 */
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.BusEvents;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.Services;
using Melvivex.Shadow.Core.Shadow.Resources;
using Melvivex.Shadow.ViewModels;

namespace Melvivex.Shadow.Adapter.Shared.Services
{
    /// <summary>
    /// Shows the please-wait view, then brings the database objects up to date and adds any missing
    /// sync filter settings.
    /// </summary>
    public class VPDbObjectsCreator : IVPDbObjectsCreator
    {
        private readonly IMessenger _messenger;
        private readonly ISharedViewModelFactory _sharedViewModelFactory;
        private readonly IVPDatabaseService _vpDatabaseService;
        private readonly ISharedStringResources _sharedStringResources;
        private readonly ISyncFilterSettingsService _syncFilterSettingsService;

        public VPDbObjectsCreator(IMessenger messenger, ISharedViewModelFactory sharedViewModelFactory, IVPDatabaseService vpDatabaseService, ISyncFilterSettingsService syncFilterSettingsService, ISharedStringResources sharedStringResources)
        {
            messenger.RequireNotNull("messenger");
            sharedViewModelFactory.RequireNotNull("sharedViewModelFactory");
            vpDatabaseService.RequireNotNull("vpDatabaseService");
            sharedStringResources.RequireNotNull("sharedStringResources");
            _messenger = messenger;
            _sharedViewModelFactory = sharedViewModelFactory;
            _vpDatabaseService = vpDatabaseService;
            _syncFilterSettingsService = syncFilterSettingsService;
            _sharedStringResources = sharedStringResources;
        }

        public void CreateDatabaseObjects()
        {
            // The view model gets an empty action, a new completion message typed to
            // IVPDbObjectsCreator, and this instance, so each call builds a fresh view model.
            var pleaseWaitViewModel = _sharedViewModelFactory.PleaseWaitViewModel(
                        _sharedStringResources.CreatingVPDatabaseObjectsOperation,
                        () => { },
                        new CompletionMessage<IVPDbObjectsCreator>(),
                        this);
            // The wait view is sent before the blocking work starts. The database objects must
            // exist before the filter settings are inserted.
            _messenger.Send(new InvokeViewModelMessage(pleaseWaitViewModel));
            // If the upgrade throws, the filter settings step is skipped, and the wait view has
            // already been sent.
            _vpDatabaseService.CreateDatabaseObjects();
            _syncFilterSettingsService.InsertMissingSyncFilterSettings();
        }
    }
}
