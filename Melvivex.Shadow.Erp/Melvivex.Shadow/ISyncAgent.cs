/*
 * Contract for the sync agent: it reports whether it can sync, initializes, runs a sync for a
 * chosen option, resets its initialized state and registers a callback for an accounting package.
 * Initialize and Sync carry marker attributes.
 */
using DORSANO.Sync.Contracts;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Attributes;
using Melvivex.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.Logging.MessageBodies;
using Melvivex.Shadow.Core.Shadow.Logging;
using System.Collections.Generic;
using System.Diagnostics;
using System;

namespace Melvivex.Shadow
{
    public interface ISyncAgent
    {
        bool CanSync { get; }
        [IsInitializeMethod]
        void Initialize();
        [IsSyncMethod]
        void Sync(SyncOption selectedOption);
        void ResetInitialized();
        void Register(Action packageLoaded, AccountingPackageType accountingPackageType);
    }
}
