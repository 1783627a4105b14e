/*
 * Shared run-state flags for the sync agent: exit requested, wizard mode, shutting down, canceled,
 * in progress, update available and remind-me-later. Most are read-only here and change only
 * through their Set methods. IsSyncPendingCompletion and HasErrors are the exceptions, with public
 * setters and no Set method.
 */
using DORSANO.Sync.Contracts;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.BusEvents;
using System;

namespace Melvivex.Shadow
{
    public interface ISyncAgentContext
    {
        bool IsExitRequested { get; }
        bool IsInWizardMode { get; }
        bool IsShuttingDown { get; }
        bool IsSyncCanceled { get; }
        bool IsSyncInProgress { get; }
        bool IsSyncPendingCompletion { get; set; }
        bool HasErrors { get; set; }
        AccountingPackageType AccountingPackageTypeSpecified { get; }
        bool IsSyncAgentUpdateAvailable { get; }
        bool IsRemindMeLaterSelected { get; }
        void SetIsExitRequested(bool isExitRequested);
        void SetIsInWizard(bool isInWizard);
        void SetIsShuttingDown(bool isShuttingDown);
        void SetIsSyncCanceled(bool isSyncCanceled);
        void SetIsSyncInProgress(bool isInProgress);
        void SetIsSyncAgentUpdateAvailable(bool value);
        void SetIsRemindMeLaterSelected(bool value);
    }
}
