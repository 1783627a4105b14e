/*
 * Drives the QuickBooks connect wizard from start to finish. ConnectAsync hands back a task, then
 * Start shows a progress screen, reads recent company files on a pool thread and publishes a
 * SelectFileViewModel on the UI thread. Choosing a file builds SelectedFile and publishes
 * OpenFileViewModel, whose next step calls RunAuthorization. That either publishes a failure
 * screen whose back command returns to file selection, or calls StateContext.Complete and finishes
 * the task. Every screen reaches the host through the shared StateContext, and the screens read
 * SelectedFile and RecentFiles back through IConfigurationContext.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Melvivex.Shadow.DataAccess.Qb.Services;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Threading;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Core.Diagnostics;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using log4net;

namespace Melvivex.Shadow.Client.QbSettings.QbConnect
{
    public class ConfigurationController : IConfigurationContext
    {
        private readonly IQuickBooksConfigurationGateway session;

        private readonly ILog log;

        private readonly string profileId;

        private readonly StateContext stateContext;

        private readonly ILogManager logManager;

        /// <summary>
        /// Created by ConnectAsync and completed with true only after a successful authorization; a
        /// failed attempt leaves it pending so the user can pick another file.
        /// </summary>
        private TaskCompletionSource<bool> tcs;

        public IEnumerable<FileInfo> RecentFiles { get; private set; }

        public ConfigurationController(string profileId, StateContext stateContext, ILogManager logManager)
        {
            RecentFiles = new List<FileInfo>();
            logManager.RequireNotNull("logManager");

            this.stateContext = stateContext;
            this.logManager = logManager;
            this.profileId = profileId;
            this.session = new QuickBooksConfigurationGateway(new RegistryWrapper());
            this.log = logManager.GetLogger(GetType());
        }
        
        public QbProfileConfiguration SelectedFile { get; private set; }
        
        public Task ConnectAsync()
        {
            tcs = new TaskCompletionSource<bool>();
            Start();

            return tcs.Task;
        }

        public void Start()
        {
            stateContext.Publish(new ProgressStatusViewModel { Status = "Loading profiles"});
            // The continuation runs whether loading succeeded or threw, so the selection screen
            // always appears; after a failure RecentFiles keeps its previous value, which is the
            // empty list on the first run.
            LoadRecentFilesAsync()
                .ContinueWith(tsk =>
                    {
                        FileSelections();
                    });
        }

        public void SelectFile(FileInfo fileInfo)
        {
            fileInfo.RequireNotNull("fileInfo");
            // A fresh GUID is issued for every selection, so choosing the same path twice yields
            // two different FileIdentifier values.
            this.SelectedFile = new QbProfileConfiguration(profileId)
                                    {
                                        FilePath = fileInfo.FullName,
                                        FileIdentifier = Guid.NewGuid().ToString()
                                    };
            OpenAndAuthorize();
        }

        private Task LoadRecentFilesAsync()
        {
            return Task.Factory.StartNew(
                () =>
                    {
                        RecentFiles = LoadRecentFiles().Where(fileInfo => fileInfo.Exists).ToList();
                    }, System.Threading.CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);// Threading it because the file exists lookup may take a long time
        }

        private IEnumerable<FileInfo> LoadRecentFiles()
        {
            var path = session.FindRecentFiles();
            var results = new List<FileInfo>();

            var paths = QbKeyParser.ResolvePaths(path);
            foreach (var p in paths)
            {
                var workingPath = p;
                if (Environment.OSVersion.Version.Major > 5)
                {
                    workingPath = p.Replace("documents and settings", "users");
                }
                // Each path has its own try: an access-denied path is logged as a warning and any
                // other error as an error, and the loop moves on, so one bad entry never empties
                // the whole list.
                try
                {
                    if (File.Exists(workingPath))
                    {
                        var fixedPath = FileInfoHelper.FixFilePathCasing(workingPath);
                        var fi = new FileInfo(fixedPath);
                        results.Add(fi);
                    }
                }
                catch (UnauthorizedAccessException ex)
                {
                    log.WarnFormat("Select QuickBooks file could not display file at {0}, {1}", workingPath, ex);
                }
                catch (Exception ex)
                {
                    log.ErrorFormat("Error on file path {0}, {1}", workingPath, ex);
                }
            }

            return results;
        }

        private void FileSelections()
        {
            // Marshalled to the UI thread because this runs both from Start's pool-thread
            // continuation and from RelayCommands.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    var viewModel = new SelectFileViewModel(this);
                    viewModel.Initialize();
                    Telemetry.Info("SyncAgent.QB.Configure.SelectFile");
                    stateContext.Publish(viewModel);
                });
        }

        private void OpenAndAuthorize()
        {
            var authorizeModel = new AuthorizeFileViewModel();
            // PreviousCommand returns to the file list without reloading recent files, unlike
            // SelectFileViewModel's PreviousCommand, which calls Start.
            var viewModel = new OpenFileViewModel(authorizeModel, RunAuthorization, SelectedFile.FilePath) { PreviousCommand = new RelayCommand(FileSelections) };
            Telemetry.Info("SyncAgent.QB.Configure.OpenFile");
            stateContext.Publish(viewModel);
        }

        private void RunAuthorization()
        {
            var inProgress = new ProgressStatusViewModel { Status = "Connecting to QuickBooks" };
            DispatcherHelper.CheckBeginInvokeOnUI(() => { stateContext.Publish(inProgress); });

            var authorizer = new QuickBooksFileAuthorizer(logManager);
            authorizer.AuthorizeAsync(SelectedFile.FilePath)
                      .ContinueWith(tsk =>
                      {
                          // On a fault, the message of the task's inner exception becomes the
                          // shown text and the user can go back to file selection; tcs is left
                          // unset, so ConnectAsync keeps waiting.
                          if (tsk.IsFaulted)
                          {
                              var appError = new AuthorizationFailureViewModel
                                             {
                                                 Title = "Authorization failed",
                                                 Message = tsk.Exception.InnerException.Message,
                                                 BackCommand = new RelayCommand(FileSelections)
                                             };
                              DispatcherHelper.CheckBeginInvokeOnUI(() => { stateContext.Publish(appError); });

                              tsk.ObserveException();
                              return;
                          }

                          // The host's completion action runs before tcs is completed, and so
                          // before any code awaiting ConnectAsync is released.
                          stateContext.Complete();

                          tcs.TrySetResult(true);
                      });
        }
    }
}
