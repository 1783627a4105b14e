/*
 * Runs the database start-up steps on a background task and announces completion on the UI thread.
 * Execute returns at once. The task installs the schema if it is missing, then runs the schema
 * access manager, the version manager and the sync filter settings insert. Each step starts only
 * after the previous one returns. Listeners learn of success through a CompletionMessage sent with
 * this manager as its token.
 */
using System;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.Managers;
using Melvivex.Shadow.Core.Services;
using Melvivex.Shadow.Core.Shadow.Services;

namespace Melvivex.Shadow.Adapter.Shared.Managers
{
    public class VPDbManager : IVPDbManager
    {
        private readonly IMessenger _messenger;
        private readonly IVPDbInstallManager _vpDbInstallManager;
        private readonly ISyncFilterSettingsService _settingsService;
        private readonly IVPSchemaAccessManager _vpSchemaAccessManager;
        private readonly IVersionManager _versionManager;
        private readonly IApplicationCloser _closer;

        public VPDbManager(IMessenger messenger,
            IVPDbInstallManager vpDbInstallManager,
            IVPSchemaAccessManager vpSchemaAccessManager,
            IVersionManager versionManager,
            IApplicationCloser closer,
            ISyncFilterSettingsService settingsService)
        {
            messenger.RequireNotNull("messenger");
            vpDbInstallManager.RequireNotNull("vpDbInstallManager");
            vpSchemaAccessManager.RequireNotNull("vpSchemaAccessManager");
            versionManager.RequireNotNull("versionManager");
            this._messenger = messenger;
            this._vpDbInstallManager = vpDbInstallManager;
            this._vpSchemaAccessManager = vpSchemaAccessManager;
            this._versionManager = versionManager;
            this._closer = closer;
            this._settingsService = settingsService;
        }

        public void Execute()
        {
            // If any step throws, the later steps and the completion message are skipped. The
            // faulted continuation then passes the task's AggregateException to the closer's
            // Crash. A run that succeeds never reaches that continuation.
            new TaskFactory().StartNew(() =>
                {
                    this._vpDbInstallManager.Execute();

                    this._vpSchemaAccessManager.Execute();

                    this._versionManager.Execute();

                    // Add any missing sync filter settings.
                    this._settingsService.InsertMissingSyncFilterSettings();

                    // Sends directly if this is already the UI thread and otherwise queues the
                    // send to the dispatcher, so receivers run on the UI thread.
                    DispatcherHelper.CheckBeginInvokeOnUI(
                        () =>
                        {
                            this._messenger.Send(new CompletionMessage<IVPDbManager>(), this);
                        });
                }).ContinueWith(task => this._closer.Crash(task.Exception), TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
