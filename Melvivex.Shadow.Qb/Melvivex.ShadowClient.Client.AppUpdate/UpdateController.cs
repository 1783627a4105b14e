/*
 * Runs one application-update check. It asks the sync service for the published package version
 * and compares it with the running version. If the published one is newer, it shows a choice view
 * model in the main window region. The result comes back through a TaskCompletionSource field, so
 * RunAsync returns at once and the task completes later, when the user picks an option and the
 * background handler finishes. The handler swaps in a loading view, then does the download or
 * launch work on the default scheduler. Any fault there is copied into the same task, and
 * UpdateResults tells the caller whether the app should close.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Utility;
using Melvivex.Shadow.Client.AppUpdate;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Domain;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Vp.PackageManagement;
using Melvivex.Shadow.Domain.Vp.Services;
using System.Windows;
using System.Diagnostics;

namespace Melvivex.ShadowClient.Client.AppUpdate
{
    public interface IUpdateController
    {
        Task<UpdateResults> RunAsync();
    }

    public class UpdateController : IUpdateController
    {
        private readonly ISyncService _syncService;
        private readonly IMainWindowRegions _mainWindowRegions;
        private readonly IVersionManager _versionManager;
        /// <summary>
        /// Shared by RunAsync and the background handler. A new instance is created per run, and
        /// RunAsync refuses to start while the previous one is still incomplete.
        /// </summary>
        private TaskCompletionSource<UpdateResults> _resultsTaskCompletionSource;

        public UpdateController(ISyncService syncService,
                                IMainWindowRegions mainWindowRegions,
                                ICurrentTaskSynchronizationContext currentTaskSynchronizationContext,
                                IVersionManager versionManager)
        {
            // The synchronization context is checked here but never stored; mainWindowRegions and
            // versionManager are stored without a check.
            syncService.RequireNotNull("syncService");
            currentTaskSynchronizationContext.RequireNotNull("currentTaskSynchronizationContext");
            this._syncService = syncService;
            this._mainWindowRegions = mainWindowRegions;
            this._versionManager = versionManager;
        }

        public Task<UpdateResults> RunAsync()
        {
            // A run that has already completed, with a result or a fault, does not block a new
            // run.
            if (_resultsTaskCompletionSource != null && !_resultsTaskCompletionSource.Task.IsCompleted)
            {
                throw new InvalidOperationException("Already running");
            }
            
            _resultsTaskCompletionSource = new TaskCompletionSource<UpdateResults>();
            
            // With no update, the task is returned already completed with CloseApp false, so the
            // caller continues without any UI shown.
            if(!IsUpdateAvailable())
            {
                var updateResults = new UpdateResults();
                _resultsTaskCompletionSource.SetResult(updateResults);
                return _resultsTaskCompletionSource.Task;
            }
            var viewModel = new UpdateAvailableViewModel();
            viewModel.SelectionMade += (sender, e) =>
                                                 {
                                                     _mainWindowRegions.MainRegion = new LoadingViewModel
                                                         {
                                                             CommunicatingSystem = CommunicatingSystem.VpServer,
                                                             CommunicationStatus = "Downloading...",
                                                         };
                                                     // The work leaves the UI thread so the download does
                                                     // not block it. The continuation runs only on a
                                                     // fault, and TrySetException does not throw if the
                                                     // task was already completed.
                                                     Task.Factory.StartNew(()=>this.HandleSelectionMade(viewModel),CancellationToken.None, TaskCreationOptions.None,TaskScheduler.Default)
                                                         .ContinueWith(t => _resultsTaskCompletionSource.TrySetException(t.Exception.InnerExceptions), CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.Default);
                                                 };
            // The returned task stays pending until SelectionMade fires, so if no option is ever
            // chosen it never completes.
            _mainWindowRegions.MainRegion = viewModel;
            return _resultsTaskCompletionSource.Task;
        }

        private bool IsUpdateAvailable()
        {
            var info = _syncService.PackageVersions(string.Empty);
            // A null package answer is treated as no update, not as an error.
            if (info == null)
            {
                return false;
            }
            return (_versionManager.GetCurrentVersion() < info.Version);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void HandleSelectionMade(UpdateAvailableViewModel viewModel)
        {
            var result = new UpdateResults();
            
            // The keys are tested one by one rather than as else-if. A key matching none of the
            // four leaves CloseApp false.
            if (viewModel.Selection.Key == "VisitWebsite")
            {
                Process.Start(new Uri(Melvivex.Shadow.Domain.Vp.Properties.CommonSettings.Default.SyncServer, new Uri("sync#/download/QuickBooksDesktop", UriKind.Relative)).ToString());
                result.CloseApp = true;
            }
            if (viewModel.Selection.Key == "DoNothing")
            {
                result.CloseApp = true;
            }
            if(viewModel.Selection.Key == "DownloadDoNotInstall")
            {
                // The download goes to the path chosen in the view model, and FileMode.Create
                // overwrites any file already there.
                var filePath = viewModel.FilePath;
                using (var stream = _syncService.Download(string.Empty))
                {
                    using (var fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None, 2048, true))
                    {
                        stream.CopyTo(fileStream);
                    }
                }
                result.CloseApp = true; 
            }
            if (viewModel.Selection.Key == "DownloadAndInstall")
            {
                var directoryPath = Path.Combine(Path.GetTempPath(), "Melvivex");
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }
                // Gives a fresh name on each run under a per-application temp folder, such as
                // Installer_ab12cd34.ef5.exe, so earlier installers are not overwritten.
                var fileName = string.Format("{0}{1}.{2}", "Installer_", Path.GetRandomFileName(), "exe");
                var filePath = Path.Combine(directoryPath, fileName);
                
                using (var stream = _syncService.Download(string.Empty))
                {
                    using (var fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None, 2048, true))
                    {
                        stream.CopyTo(fileStream);
                    }
                }
                
                // A failure to launch the installer is ignored, and the app is still told to
                // close.
                try
                {
                    Process.Start(filePath);
                }
                catch (Exception)
                {
                }
                
                result.CloseApp = true;
            }
            
            // Completing the task here resumes whoever awaits RunAsync. An exception in any branch
            // above skips this line and surfaces through the faulted continuation instead.
            _resultsTaskCompletionSource.SetResult(result);
        }
    }
    
    public class UpdateResults
    {
        public bool CloseApp { get; set; }

    }
}
