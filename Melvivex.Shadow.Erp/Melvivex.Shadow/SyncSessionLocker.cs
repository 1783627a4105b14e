/*
 * Holds one process-wide lock for the lifetime of an instance. The constructor blocks on a static
 * monitor until it is free, and Dispose releases it. Monitor is reentrant, so the same thread can
 * nest instances without deadlock.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using log4net;

namespace Melvivex.Shadow {
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]    
    public class SyncSessionLocker : IDisposable {
        private static readonly object SyncLock = new object();


        private readonly ILog _log;

        public SyncSessionLocker() {
            _log = LogManager.GetLogger(GetType());
            _log.Info("Acquiring Sync lock");
            Monitor.Enter(SyncLock);
            _log.Info("Acquired Sync lock");
        }


        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly")]
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
        public void Dispose() {
            // Has to run once per instance on the thread that built it; Monitor.Exit throws
            // SynchronizationLockException from any other thread.
            Monitor.Exit(SyncLock);
            _log.Info("Released Sync lock");
        }
    }
}
