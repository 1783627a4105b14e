/*
 * Hosts a workflow in the main window by putting a master view model into the main region and
 * remembering what was there before. Each step of the workflow is shown by setting the master's
 * ActionState, either to a shared loading view model or to an async view model whose
 * TaskCompletionSource supplies the step's result. UI updates go through a static scheduler, so
 * InitializeScheduler must run on the UI thread before any loading or sign-in view is published.
 * The plain methods wrap their WithoutTimestamp variants and add Timestamp calls to the workflow
 * manager. Deactivate puts the saved region back.
 */
using System;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Integration.ViewModels
{
    public class WorkflowRenderer : IWorkflowRenderer
    {
        /// <summary>
        /// TaskScheduler.FromCurrentSynchronizationContext throws when the calling thread has no
        /// synchronization context, so this must be called from the UI thread. It sets a static
        /// field that every instance shares.
        /// </summary>
        public static void InitializeScheduler()
        {
            _uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
        }

        private static TaskScheduler _uiScheduler;

        private readonly IMessenger _messenger;
        private readonly IWorkflowManager _workflowManager;
        private readonly IMainWindowRegions _mainWindowRegions;
        private readonly LoadingViewModel _loadingViewModel;
        private readonly WorkflowViewModel _masterViewModel;
        private readonly HeaderViewModel _header;
        private readonly log4net.ILog _log;

        private ObservableObject _previousMainRegionViewModel;

        public WorkflowRenderer(
            IMessenger messenger,
            ILogManager logManager,
            IWorkflowManager workflowManager,
            IMainWindowRegions mainWindowRegions
            )
        {
            // Only logManager is checked here; the other dependencies are stored as given.
            logManager.RequireNotNull("logManager");

            this._messenger = messenger;
            this._workflowManager = workflowManager;
            this._mainWindowRegions = mainWindowRegions;

            this._loadingViewModel = new LoadingViewModel();

            // The header's cancel action calls back into the workflow manager to cancel the
            // running workflow.
            this._header = new HeaderViewModel(() => this._workflowManager.CancelWorkflow(), messenger);

            this._masterViewModel = new WorkflowViewModel()
            {
                Header = this._header
            };

            // GetType() gives the runtime type, so a derived renderer logs under its own name.
            this._log = logManager.GetLogger(GetType());
        }

        public string HeaderTitle
        {
            get
            {
                return this._header.Title;
            }
            set
            {
                this._log.InfoFormat("HeaderTitle = {0}", value);
                this._header.Title = value;
            }
        }

        public void Initialize()
        {
            InitializeWithoutTimestamp();
            this._workflowManager.Timestamp("WorkflowRendererInitialize", WorkTypeEnum.Start, string.Empty);
        }

        public void InitializeWithoutTimestamp()
        {
            this._log.Info("Initialize()");
            // Saves the current main region so that Deactivate can restore it; a later call
            // replaces what was saved.
            this._previousMainRegionViewModel = this._mainWindowRegions.MainRegion;
            this._mainWindowRegions.MainRegion = this._masterViewModel;
        }

        public void PublishLoadingViewWithoutTimestamp(CommunicatingSystem system, string message, params object[] args)
        {
            // The message is formatted here on the caller's thread, so a format error is thrown
            // before any UI work is queued.
            var formattedMessage = string.Format(message, args);

            // The work runs on the UI scheduler, and Wait blocks the caller until the loading view
            // has been updated; exceptions from inside come back wrapped in an AggregateException.
            Task.Factory.StartNew(() =>
            {
                this._log.InfoFormat("PublishLoadingView(message = {0} system = {1})", string.Format(message, args), system);
                this._loadingViewModel.CommunicatingSystem = system;
                this._loadingViewModel.CommunicationStatus = formattedMessage;
                // ActionState is set last, so the loading view is already filled in when it
                // becomes visible.
                this._masterViewModel.ActionState = this._loadingViewModel;

            }, _uiScheduler).Wait();
        }

        public void PublishLoadingView(CommunicatingSystem system, string message, params object[] args)
        {
            PublishLoadingViewWithoutTimestamp(system, message, args);
            // The timestamp detail is the same formatted message that is shown to the user.
            this._workflowManager.Timestamp("WorkflowRendererPublishLoadingView", WorkTypeEnum.Start, string.Format(message, args));
        }

        public async Task<WorkflowResult<TResult>> PublishViewWithoutTimestampAsync<TResult>(IAsyncViewModel<TResult> viewModel)
        {
            viewModel.RequireNotNull("viewModel");

            this._log.Info(string.Format("PublishViewAsync called with viewModel:{0}", viewModel));
            // Shows the view model at once; nothing further happens here until that view model
            // completes its task.
            this._masterViewModel.ActionState = viewModel;

            // The result comes only when the view model sets its TaskCompletionSource, for example
            // when the user confirms or cancels.
            var result = await viewModel.TaskCompletionSource.Task;

            this._log.InfoFormat("PublishViewAsync returned status {0}.", result.Status);
            return result;
        }

        public async Task<WorkflowResult<TResult>> PublishViewAsync<TResult>(IAsyncViewModel<TResult> viewModel)
        {
            // The Start timestamp records the view model's type, and the Complete timestamp
            // records the returned status.
            this._workflowManager.Timestamp("WorkflowRendererPublishViewAsync", WorkTypeEnum.Start, viewModel.GetType().ToString());
            var result = await this.PublishViewWithoutTimestampAsync(viewModel);
            this._workflowManager.Timestamp("WorkflowRendererPublishViewAsync", WorkTypeEnum.Complete, result.Status.ToString());
            return result;
        }

        public void PublishSignInView(ObservableObject viewModel)
        {
            // The auth view is requested through a messenger message sent on the UI thread, and
            // the call blocks until the send has run.
            Task.Factory.StartNew(() =>
            {
                this._messenger.Send(new InvokeAuthViewMessage(viewModel));

            }, _uiScheduler).Wait();
        }

        public void Deactivate()
        {
            // If Initialize was never called, the saved field still holds its default of null, and
            // that is what gets assigned.
            this._mainWindowRegions.MainRegion = this._previousMainRegionViewModel;
        }
    }
}
