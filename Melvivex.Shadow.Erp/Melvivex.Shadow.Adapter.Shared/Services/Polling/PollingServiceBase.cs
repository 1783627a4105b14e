/*
 * Runs an abstract polling action on a background thread, repeating it after each interval a
 * derived class supplies, or at once when PollNow signals. StartPolling creates and starts the
 * thread. StopPolling signals the exit event and waits up to one second before aborting the
 * thread. Dispose stops the loop and releases both wait handles. Exceptions from the action are
 * sent to the telemetry publisher, and the loop keeps running; only the ThreadAbortException
 * handler counts failures, within a window that restarts after sixty seconds.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using Melvivex.Shadow.Core.Shadow.Logging;
using Melvivex.Shadow.Core.Shadow.Services;
using Melvivex.Shadow.Core.Shadow.Services.Polling;

namespace Melvivex.Shadow.Adapter.Shared.Services.Polling
{
    public abstract class PollingServiceBase : IPollingService, IDisposable
    {
        /// <summary>
        /// Auto-reset, so several PollNow calls made before the loop next waits release only one
        /// extra run.
        /// </summary>
        private readonly AutoResetEvent _pollNow = new AutoResetEvent(false);
        /// <summary>
        /// Manual-reset: once set it stays set, so every later wait returns index 0 until
        /// StartPolling resets it.
        /// </summary>
        private readonly ManualResetEvent _exitLoop = new ManualResetEvent(false);
        private readonly TelemetryPublisher _telemetryPublisher;
        private readonly ILog _log;
        private Thread _pollingThread;
        /// <summary>
        /// Raised only by the ThreadAbortException handler, and cleared when the window in
        /// _maxExceptionTimeSpan has passed.
        /// </summary>
        private int _exceptionCount;
        private const int MaxExceptionCount = 10;
        private Stopwatch _exceptionStopWatch;
        /// <summary>
        /// Milliseconds StopPolling waits for the thread to finish before aborting it.
        /// </summary>
        private int _joinTime = 1000;
        private readonly TimeSpan _maxExceptionTimeSpan = new TimeSpan(0, 0, 60);
        protected abstract int PollingIntervalMilliseconds { get; }
        protected abstract void PollingAction();
        protected ISyncFilterSettingsService SettingsService { get; }

        protected PollingServiceBase(TelemetryPublisher telemetryPublisher, ISyncFilterSettingsService settingsService)
        {
            this._log = LogManager.GetLogger(this.GetType());
            this._telemetryPublisher = telemetryPublisher;
            this.SettingsService = settingsService;
        }

        /// <summary>
        /// Runs only if Dispose was never called. It passes false, so the thread is not stopped,
        /// but both wait handles are still disposed.
        /// </summary>
        ~PollingServiceBase()
        {
            this.Dispose(false);
        }

        public void StartPolling()
        {
            this._log.Info("Starting polling");
            // A Thread can be started only once, so a new one is made unless the current one has
            // never been started; a thread that already ran is stopped first.
            if (this._pollingThread == null || this._pollingThread.ThreadState != System.Threading.ThreadState.Unstarted)
            {
                if (this._pollingThread != null)
                {
                    this.StopPolling();
                }

                this._log.Info("Creating new polling thread");
                this._pollingThread = new Thread(new ThreadStart(this.PollingLoop)) { IsBackground = true };
            }
            // This must follow StopPolling, which sets this event; if it stayed set, the new loop
            // would exit on its first wait.
            this._exitLoop.Reset();
            this._log.Info("Polling started");
            this._pollingThread.Start();
        }

        public void PollNow()
        {
            this._log.Info("Poll Now");
            this._pollNow.Set();
        }

        public void StopPolling()
        {
            this._log.Info("Stopping polling ");
            this._exitLoop.Set();
            if (this._pollingThread != null && this._pollingThread.IsAlive &&
                !this._pollingThread.Join(this._joinTime))
            {
                this._log.Info("Aborting polling thread.");
                this._pollingThread.Abort();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.StopPolling();
            }

            this._pollNow.Dispose();
            this._exitLoop.Dispose();
        }

        [SuppressMessage("Microsoft.Design", "CA1031")]
        private void PollingLoop()
        {
            // Order matters here: WaitAny returns the lowest signaled index, so a stop request at
            // 0 wins over a pending poll request, and 0 ends the loop.
            WaitHandle[] waitHandles = { this._exitLoop, this._pollNow };
            this._exceptionStopWatch = Stopwatch.StartNew();
            int waitResult;
            while ((waitResult = WaitHandle.WaitAny(waitHandles, this.PollingIntervalMilliseconds)) != 0)
            {
                // Any other result is 1, a PollNow request, which goes on to run the action
                // without the interval log line.
                switch (waitResult)
                {
                    case WaitHandle.WaitTimeout:
                        this._log.Info("Polling interval has elapsed");
                        break;
                }

                this._log.Info($"{this.GetType().FullName} - Starting polling action");
                try
                {
                    this.PollingAction();
                    this._log.Info($"{this.GetType().FullName} - Completed polling action");
                }
                catch (ThreadAbortException ex)
                {
                    // With MaxExceptionCount at 10, the tenth abort caught before the window
                    // resets is rethrown out of the loop.
                    this._exceptionCount++;
                    this._telemetryPublisher.PublishErrorTelemetry("SyncAgent.Exception", ex, $"{this.GetType().FullName} - ThreadAbortException Handled {this._exceptionCount} of {MaxExceptionCount}");
                    if (this._exceptionCount >= MaxExceptionCount)
                    {
                        throw;
                    }
                }
                catch (TaskCanceledException ex)
                {
                    this._telemetryPublisher.PublishErrorTelemetry("SyncAgent.Exception", ex, "");
                }
                catch (Exception ex)
                {
                    this._telemetryPublisher.PublishErrorTelemetry("SyncAgent.Exception", ex, "");
                }

                // Checked after every run: once more than 60 seconds have passed since the
                // stopwatch started, the count and the window both start over, so failures from
                // earlier windows never add up toward the limit.
                if (this._exceptionStopWatch.Elapsed > this._maxExceptionTimeSpan)
                {
                    this._exceptionCount = 0;
                    this._exceptionStopWatch = Stopwatch.StartNew();
                }
            }

            this._exceptionStopWatch.Stop();
            this._log.Info("Polling loop complete");
        }
    }
}
