/*
 * Declares start, immediate poll and stop calls, plus Dispose through IDisposable.
 */
using System;

namespace Melvivex.Shadow.Core.Shadow.Services.Polling
{
    public interface IPollingService : IDisposable
    {
        void StartPolling();
        void PollNow();
        void StopPolling();
    }
}
