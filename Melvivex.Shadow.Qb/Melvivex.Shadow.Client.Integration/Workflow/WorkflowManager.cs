/*
 * Coordinates one workflow at a time. EnterWorkflowContext opens it with a fresh cancellation
 * source and telemetry context, and disposing the returned context records its total duration.
 * Separately, nestable cancellation-disabled contexts, opened directly or around each RunAsync
 * action, share one list, and AllowCancellation is false while any of them is open. A message is
 * sent each time that flag flips. CancelWorkflow honours the flag, Timestamp emits sequenced
 * timing messages, and one lock guards all of this shared state.
 */
#define CODE_ANALYSIS
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Client.Integration.Telemetry;
using RalveVio.Core;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using System.Collections.Generic;

namespace Melvivex.Shadow.Client.Integration.Workflow
{
    /// <summary>
    /// SuppressMessage is a conditional attribute, so the CODE_ANALYSIS symbol defined at the top
    /// of the file is what keeps these suppressions in the build.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    public class WorkflowManager : IWorkflowManager, ITimestampService
    {
        readonly IMessenger _messenger;
        /// <summary>
        /// Holds the open cancellation-disabled contexts; the list's count, not a flag, decides
        /// AllowCancellation, so nested contexts work.
        /// </summary>
        readonly List<ScopedContext> _disallowContexts;
        /// <summary>
        /// Guards the context list, the workflow fields and the timestamp counter; each method here
        /// takes it before touching them.
        /// </summary>
        readonly object _lock;
        readonly ILog _log;

        /// <summary>
        /// Replaced on every EnterWorkflowContext, so each workflow starts with an uncancelled
        /// token.
        /// </summary>
        CancellationTokenSource _tokenSource;
        /// <summary>
        /// Non-null exactly while a workflow is open; it is the in-progress marker checked by
        /// EnterWorkflowContext, CancelWorkflow and the CancellationToken getter.
        /// </summary>
        ScopedContext _workflowContext;
        /// <summary>
        /// Restarted on each Timestamp, so it measures the gap since the previous timestamp or
        /// since the workflow start.
        /// </summary>
        Stopwatch _stopwatch;
        int _timestampSequence;
        /// <summary>
        /// Wall-clock start of the current workflow, used for the performance message when the
        /// workflow ends.
        /// </summary>
        DateTime _workflowStartAt;

        public WorkflowManager(IMessenger messenger, ILogManager logManager)
        {
            messenger.RequireNotNull("messenger");
            logManager.RequireNotNull("logManager");

            _log = logManager.GetLogger(GetType());
            _messenger = messenger;
            _disallowContexts = new List<ScopedContext>();
            _lock = new object();
            // Starts true because no cancellation-disabled context exists yet.
            AllowCancellation = true;
        }

        public bool AllowCancellation { get; private set; }

        public CancellationToken CancellationToken
        {
            get
            {
                lock (_lock)
                {
                    // Outside a workflow, including after one has closed, there is no current
                    // source to hand out, so callers must be inside EnterWorkflowContext's scope.
                    if (_workflowContext == null)
                    {
                        throw new InvalidOperationException("The Cancellation Token is not available outside of a workflow.");
                    }

                    return _tokenSource.Token;
                }
            }
        }

        public async Task RunAsync(Action action)
        {
            // Wraps the action as a Func returning null so both overloads share one code path.
            await RunAsync(() =>
            {
                action();
                return default(object);
            });
        }

        public async Task<T> RunAsync<T>(Func<T> action)
        {
            // The action runs on the thread pool with cancellation disabled for its whole run. The
            // using block closes the context even if the action throws, and the exception then
            // surfaces through the awaited task.
            return await Task.Run(() =>
            {
                using (GetCancellationDisabledContext())
                {
                    return action();
                }
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// When this method is called, cancellation will be disabled,
        /// until the returned context object is Disposed.
        /// </summary>
        public IDisposable GetCancellationDisabledContext()
        {
            lock (_lock)
            {
                // DestroyCancellationContext is handed to the context as its callback, so ending
                // the context removes this entry.
                var context = new ScopedContext(DestroyCancellationContext);
                _disallowContexts.Add(context);

                _log.InfoFormat("Entered disallow cancellation context. Total context count: {0}", _disallowContexts.Count);

                // Only the first open context flips the flag and notifies. With two nested
                // contexts, the second only adds to the list, and no further message goes out
                // until the count returns to 0.
                if (_disallowContexts.Count == 1)
                {
                    _log.Info("Changing AllowCancellation to false");
                    AllowCancellation = false;
                    _messenger.Send(new WorkflowCancellationAllowMessage(AllowCancellation));
                }

                return context;
            }
        }

        public IDisposable EnterWorkflowContext(UserSession userSession)
        {
            lock (_lock)
            {
                // Only one workflow may be open; a second call before the first context ends
                // throws instead of replacing it.
                if (_workflowContext != null)
                {
                    throw new ExistingWorkflowInProgressException("Another Workflow is already in progress.");
                }

                _workflowContext = new ScopedContext(DestroyWorkflowContext);
                _tokenSource = new CancellationTokenSource();

                // These static values are read by Timestamp and DestroyWorkflowContext, which
                // stamp every message with this workflow's id and session.
                TelemetryContextProvider.ContextId = Guid.NewGuid();
                TelemetryContextProvider.TelemetrySession = new TelemetrySession(userSession);

                _workflowStartAt = DateTime.Now;
                _stopwatch = Stopwatch.StartNew();
                _timestampSequence = 0;

                return _workflowContext;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void CancelWorkflow()
        {
            lock (_lock)
            {
                if (_workflowContext == null)
                {
                    _log.Info("There is no Workflow to be canceled at this time.");
                    return;
                }

                // A refused request is only logged and nothing is queued, so it is not applied
                // later when cancellation becomes allowed.
                if (AllowCancellation)
                {
                    _log.Info("Setting Workflow Cancel Token to canceled.");

                    try
                    {
                        // Cancel runs registered token callbacks synchronously; an exception from
                        // them is logged here instead of escaping the lock.
                        _tokenSource.Cancel();
                    }
                    catch (Exception ex)
                    {
                        _log.Error("Workflow Cancel operatin failed.", ex);
                    }
                }
                else
                {
                    _log.Error("Workflow cancelation is not allowed at this time.");
                }
            }
        }

        public void Timestamp(string name, WorkTypeEnum type, string formatMessage, params object[] args)
        {
            lock (_lock)
            {
                // SequenceId takes the counter before incrementing, so a workflow's first
                // timestamp gets 0 and the next gets 1. DurationMilliseconds is the time since the
                // last restart: a call 300 ms after the previous one reports 300.
                var message = new TimestampTelemetryMessage
                {
                    ContextId = TelemetryContextProvider.ContextId,
                    Name = "WorkflowTimestamp",
                    WorkName = name,
                    Session = TelemetryContextProvider.TelemetrySession,
                    Message = string.Format(formatMessage, args),
                    SequenceId = _timestampSequence++,
                    WorkTypeDescription = type.ToString(),
                    WorkType = type,
                    Timestamp = DateTime.Now,
                    DurationMilliseconds = _stopwatch.ElapsedMilliseconds
                };

                // Restarting after the read makes the next duration cover only the interval that
                // starts at this timestamp.
                _stopwatch = Stopwatch.StartNew();

                Messenger.Default.Send(message);
            }
        }

        void DestroyCancellationContext(ScopedContext context)
        {
            lock (_lock)
            {
                // An untracked context, such as one already removed, is ignored with a warning so
                // the count stays accurate.
                if (!_disallowContexts.Contains(context))
                {
                    _log.Warn("Exited context that is not tracked.");
                    return;
                }

                _disallowContexts.Remove(context);

                _log.InfoFormat("Exited disallow cancellation context. Total context count: {0}", _disallowContexts.Count);

                // The last context has closed, so cancellation is re-enabled and listeners are
                // notified once.
                if (_disallowContexts.Count == 0)
                {
                    _log.Info("Changing AllowCancellation to true");
                    AllowCancellation = true;
                    _messenger.Send(new WorkflowCancellationAllowMessage(AllowCancellation));
                }
            }
        }

        void DestroyWorkflowContext(ScopedContext context)
        {
            lock (_lock)
            {
                // Only the current workflow's context may end it; a stale context leaves the open
                // workflow untouched.
                if (_workflowContext != context)
                {
                    _log.Error("Workflow that terminated does not match current workflow.");
                    return;
                }

                // Value is the wall-clock TimeSpan from EnterWorkflowContext to now.
                var message = new SingleValueTelemetryMessage
                {
                    ContextId = TelemetryContextProvider.ContextId,
                    Name = "WorkflowPerformance",
                    Session = TelemetryContextProvider.TelemetrySession,
                    Value = (DateTime.Now - _workflowStartAt)
                };

                Messenger.Default.Send(message);

                // Clearing the marker lets a new EnterWorkflowContext succeed and makes the
                // CancellationToken getter throw again.
                _workflowContext = null;
            }
        }
    }
}
