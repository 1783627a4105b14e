/*
 * Runs one sync activity as a workflow. ExecuteAsync marks the activity in progress, announces it
 * over the messenger, takes a write lock and enters a workflow context for the user session. It
 * then calls the controller until it stops reporting Running. A completed run records a UTC sync
 * time tagged with the subclass's SyncType, a cancellation propagates, and HandleExceptions turns
 * any other failure into an error view published through the renderer. Subclasses supply
 * ActivityType, SyncType and the tool menu, and IsActivityInProgress raises change notification
 * for binding.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Integration.ViewModels;
using RalveVio.Core;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Domain.Sync.Exceptions;
using Melvivex.Shadow.Domain.Sync.Extensions;
using Melvivex.Shadow.Domain.Vp.Services;
using Melvivex.Shadow.Client.Common.Enums;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Common.Messages;
using GalaSoft.MvvmLight;
using Melvivex.Shadow.Domain.Sync.Services;
using log4net;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Integration.Activities
{
    public abstract class SyncActivity : ObservableObject, ISyncActivity, IDisposable
    {
        /// <summary>
        /// Created with the default no-recursion policy, so a second EnterWriteLock on the thread
        /// that already holds it would throw; the IsWriteLockHeld check in ExecuteAsync returns
        /// before that can happen.
        /// </summary>
        private readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim();

        private readonly UserSession _userSession;
        private readonly IWorkflowController _controller;
        private readonly IWorkflowManager _workflowManager;
        private readonly ILogManager _logManager;
        private readonly IWorkflowRenderer _workflowRenderer;
        private readonly IMessenger _messengerInstance;
        private readonly IRecentSyncTimesService _recentSyncTimesService;
        private readonly ILog _log;
        private bool _isActivityInProgress;
        protected SyncActivity(
            UserSession userSession,
            IWorkflowController controller,
            IWorkflowManager workflowManager,
            ILogManager logManager,
            IWorkflowRenderer workflowRenderer,
            IMessenger messengerInstance,
            IRecentSyncTimesService recentSyncTimesService)
        {
            // Only logManager is checked, since it is dereferenced at once for the logger; the
            // other dependencies are stored as given.
            logManager.RequireNotNull("logManager");
            // GetType returns the runtime subclass, so log entries carry the concrete activity's
            // type.
            _log = logManager.GetLogger(GetType());
            _userSession = userSession;
            _controller = controller;
            _workflowManager = workflowManager;
            _logManager = logManager;
            _workflowRenderer = workflowRenderer;
            _messengerInstance = messengerInstance;
            _recentSyncTimesService = recentSyncTimesService;

            // These defaults stay in place unless a subclass or caller replaces them through the
            // public setters.
            Title = "Payments";
            Name = "Sync Payments";
        }

        public string Name { get; set; }

        public string Title { get; set; }

        public async Task ExecuteAsync()
        {
            // IsWriteLockHeld reports only whether the current thread holds the write lock. A
            // reentrant call from that thread logs an error and returns before any flag or message
            // changes.
            if (_lock.IsWriteLockHeld)
            {
                _log.Error("Another Activity is already in progress.");
                return;
            }

            // The in-progress flag and the begin message go out before the lock is taken. The
            // finally block clears them when lockEntered is still true; otherwise the catch clears
            // the flag and the running workflow sends the end message.
            IsActivityInProgress = true;
            _messengerInstance.Send(new BeginSyncActivityMessage(ActivityType));

            _lock.EnterWriteLock();
            var lockEntered = true;
            try
            {
                _log.Info("Activity started.");

                using (_workflowManager.EnterWorkflowContext(_userSession))
                {
                    Exception activityException = null;
                    try
                    {
                        // Each RunAsync call advances the workflow. Running asks for another pass,
                        // Cancelled aborts, and any other status counts as completion.
                        while (true)
                        {
                            var status = await _controller.RunAsync();
                            if (status == WorkflowStatus.Cancelled)
                            {
                                throw new WorkflowCancellationException();
                            }

                            if (status == WorkflowStatus.Running)
                            {
                                continue;
                            }

                            // Reached only on completion, stamped with UtcNow and this subclass's
                            // SyncType; cancelled or failed runs never get here.
                            _recentSyncTimesService.UpdateSyncTime(new SyncWorkflowTimestamp(DateTime.UtcNow, SyncType));

                            break;
                        }
                    }
                    catch (WorkflowCancellationException) { throw; }
                    catch (AutoSyncCancellationException) { throw; }
                    catch (Exception exception)
                    {
                        // The two cancellation types are rethrown above, so they skip the error
                        // view. Every other exception is held here and handled after the try,
                        // still inside the workflow context.
                        activityException = exception;
                    }

                    // With a null exception this does nothing, so a completed run goes straight on
                    // to disposing the context.
                    await HandleExceptions(activityException);
                }
            }
            catch (ExistingWorkflowInProgressException)
            {
                // The general catch above captures exceptions from RunAsync, so this block sees
                // only one thrown outside that try, such as from EnterWorkflowContext or
                // HandleExceptions. Clearing lockEntered makes the finally skip its body, so the
                // renderer is not deactivated on this path.
                lockEntered = false;
                IsActivityInProgress = false;
                _lock.ExitWriteLock();
                throw;
            }
            finally
            {
                if (lockEntered)
                {
                    // Runs after success, after a published error view or after a rethrown
                    // cancellation. Each of those paths ends with the flag cleared, the end
                    // message sent, the renderer deactivated and the lock released last.
                    IsActivityInProgress = false;
                    _messengerInstance.Send(new EndSyncActivityMessage());
                    _workflowRenderer.Deactivate();
                    _log.Info("Activity ended.");
                    _lock.ExitWriteLock();
                }
            }
        }

        /// <summary>
        /// The checks run in order and the first match picks the view. For example, if
        /// FindInnerException finds both a COMException and an HttpRequestException in one chain,
        /// the QuickBooks connection view wins. An exception matching none of the five types goes
        /// to UnhandledExceptionViewModel as the outer exception.
        /// </summary>
        private async Task HandleExceptions(Exception activityException)
        {
            if (activityException != null)
            {
                Exception innerException;
                if ((innerException = activityException.FindInnerException<IActionableException>()) != null)
                {
                    await _workflowRenderer.PublishViewAsync(
                        new ActionableExceptionViewModel(innerException, innerException as IActionableException, _workflowManager, _logManager));
                }
                else if ((innerException = activityException.FindInnerException<AccountingPackagePermissionsException>()) != null)
                {
                    await _workflowRenderer.PublishViewAsync(
                        new AccountingPackageAuthorizationViewModel((AccountingPackagePermissionsException) innerException, _workflowManager, _logManager));
                }
                else if (activityException.FindInnerException<PackageSessionClosedException>() != null)
                {
                    // Unlike the other branches, this view is built without the exception that was
                    // found.
                    await _workflowRenderer.PublishViewAsync(
                        new AccountingPackageSessionClosedViewModel(_workflowManager, _logManager));
                }
                else if ((innerException = activityException.FindInnerException<System.Runtime.InteropServices.COMException>()) != null)
                {
                    await _workflowRenderer.PublishViewAsync(
                        new QuickBooksConnectionClosedExceptionViewModel(innerException, _workflowManager, _logManager));
                }
                else if ((innerException = activityException.FindInnerException<System.Net.Http.HttpRequestException>()) != null)
                {
                    await _workflowRenderer.PublishViewAsync(
                        new MelvivexConnectionClosedExceptionViewModel(innerException, _workflowManager, _logManager));
                }
                else
                {
                    await _workflowRenderer.PublishViewAsync(new UnhandledExceptionViewModel(activityException, _workflowManager, _logManager));
                }
            }
        }

        protected abstract ActivityType ActivityType { get; }
        protected abstract SyncType SyncType { get; }

        public abstract ActivityViewModel ToolMenu ();

        public bool IsActivityInProgress
        {
            get { return _isActivityInProgress; }
            private set
            {
                // Notification is raised only when the value actually changes. The property name
                // is a string literal, so it must be edited by hand if the property is renamed.
                if (_isActivityInProgress != value)
                {
                    _isActivityInProgress = value;
                    RaisePropertyChanged("IsActivityInProgress");
                }
            }
        }


        ~SyncActivity()
        {
            // Passing false releases nothing, so the lock is freed only through an explicit
            // Dispose call.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool isDisposing)
        {
            if (isDisposing) { _lock.Dispose(); }
        }
    }
}
