using System;
using System.Timers;

using GalaSoft.MvvmLight.Messaging;

using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.BusEvents;

namespace Melvivex.Shadow.Core.Shadow
{
    public class PollTimerService : ITimerService, IDisposable
    {
        private readonly IMessenger _messenger;

        private ITimerClient _timerClient;

        private Timer _timer;

        private bool _disposed;

        private int _timeIntervalInMilliseconds;

        /// <summary>   Initializes a new instance of the poll timer service class. </summary>
        /// <param name="messenger">    The messenger. </param>
        public PollTimerService(IMessenger messenger)
        {
            messenger.RequireNotNull("Messenger");

            _messenger = messenger;
            // The messenger holds this instance as recipient, so an extra polling request restarts
            // the countdown.
            _messenger.Register<ExtraSummaryPollingRequestedMessage>(this, HandleExtraSummaryPollingRequested);
        }

        /// <summary>   Registers the given values. </summary>
        /// <param name="timeIntervalInMinutes">    The time interval in minutes. </param>
        /// <param name="timerClient">  The timer client. </param>
        public void Register(int timeIntervalInMinutes, ITimerClient timerClient)
        {
            timeIntervalInMinutes.RequireGreaterThanZero("timeIntervalInSeconds");
            timerClient.RequireNotNull("timerClient");

            // 35791 minutes is 2,147,460,000 ms, just under int.MaxValue; 35792 would overflow the
            // multiplication below.
            if (timeIntervalInMinutes > 35791)
            {
                throw new ArgumentOutOfRangeException("timeIntervalInMinutes");
            }

            _timeIntervalInMilliseconds = timeIntervalInMinutes * 1000 * 60;
            _timerClient = timerClient;

            ResetTimer();
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Event Handling

        private void HandleExtraSummaryPollingRequested(ExtraSummaryPollingRequestedMessage obj)
        {
            // Register must have run first; with a zero interval the timer constructor throws.
            ResetTimer();
        }

        private void ResetTimer()
        {
            if (_timer != null)
            {
                // Detach from the replaced timer so only the newest timer calls the client.
                _timer.Elapsed -= TimerOnElapsed;
                _timer.Dispose();
            }

            // A fresh timer waits the full interval from now, so each reset postpones the next
            // tick; it repeats after that.
            _timer = new Timer(_timeIntervalInMilliseconds);
            _timer.Elapsed += TimerOnElapsed;
            _timer.Enabled = true;
        }

        /// <summary>   Timer on elapsed. </summary>
        /// <param name="sender">           Source of the event. </param>
        /// <param name="elapsedEventArgs"> Event information to send to registered event handlers. </param>
        private void TimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            // Raised on a thread-pool thread, so the client must not assume the UI thread.
            _timerClient.OnTick(DateTime.Now.Ticks);
        }

        #endregion

        #region Method Helpers

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _timer?.Dispose();
                    _timer = null;
                }
            }
            // Marked disposed on either path, so later calls do nothing.
            _disposed = true;
        }

        #endregion
    }
}
