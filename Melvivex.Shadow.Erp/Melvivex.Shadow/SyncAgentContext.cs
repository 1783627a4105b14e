namespace Melvivex.Shadow
{
    using System;
    using GalaSoft.MvvmLight.Messaging;
    using Melvivex.Shadow.BusEvents;
    using RalveVio.Core.CodeContracts;
    using DORSANO.Sync.Contracts;

    /// <summary>
    /// Provides context for Product Sync operations.
    /// </summary>
    public class SyncAgentContext : ISyncAgentContext
    {
        private readonly IMessenger _messenger;

        /// <summary>
        /// Initializes a new instance of the <see cref="SyncAgentContext" /> class.
        /// </summary>
        /// <param name="messenger">The event messenger.</param>
        /// <exception cref="ArgumentNullException">Thrown if the event messenger is null</exception>
        public SyncAgentContext(IMessenger messenger)
        {
            // The name passed is "Messenger", not the parameter name.
            messenger.RequireNotNull("Messenger");

            _messenger = messenger;
        }

        /// <summary>
        /// Gets whether an application exit has been requested.
        /// </summary>
        public bool IsExitRequested { get; private set; }

        /// <summary>
        /// Gets whether the application is executed in wizard mode.
        /// </summary>
        public bool IsInWizardMode { get; private set; }

        /// <summary>
        /// Gets whether the application is shutting down.
        /// </summary>
        public bool IsShuttingDown { get; private set; }

        /// <summary>
        /// Gets whether any Sync operation has been requested to stop.
        /// </summary>
        public bool IsSyncCanceled { get; private set; }

        /// <summary>
        /// Gets whether a Sync operation is currently in progress.
        /// </summary>
        public bool IsSyncInProgress { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is sync pending completion.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is sync pending completion; otherwise, <c>false</c>.
        /// </value>
        public bool IsSyncPendingCompletion { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has errors.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has errors; otherwise, <c>false</c>.
        /// </value>
        public bool HasErrors { get; set; }

        /// <summary>
        /// Gets the accounting package type.
        /// </summary>
        /// <value>
        /// The accounting package type.
        /// </value>
        public AccountingPackageType AccountingPackageTypeSpecified => ApplicationContext.Instance.Package;

        /// <summary>
        /// Gets whether a sync agent update is available.
        /// </summary>
        public bool IsSyncAgentUpdateAvailable { get; private set; }

        /// <summary>
        /// Gets whether a optional sync agent update was delayed.
        /// </summary>
        public bool IsRemindMeLaterSelected { get; private set; }

        /// <summary>
        /// Sets whether an application exit has been requested.
        /// </summary>
        /// <param name="isExitRequested">Whether an application exit has been requested.</param>
        public void SetIsExitRequested(bool isExitRequested)
        {
            this.IsExitRequested = isExitRequested;
            // Listeners are notified even when the value did not change.
            _messenger.Send(new ExitApplicationRequestChangedMessage());
        }

        /// <summary>
        /// Sets the status of IsInWizard.
        /// </summary>
        /// <param name="isInWizard">Whether the application should be in wizard mode.</param>
        public void SetIsInWizard(bool isInWizard)
        {
            IsInWizardMode = isInWizard;
        }

        /// <summary>
        /// Sets whether the application is shutting down.
        /// </summary>
        /// <param name="isShuttingDown">Whether the application is shutting down.</param>
        public void SetIsShuttingDown(bool isShuttingDown)
        {
            // The parameter is ignored; the flag can only ever be set to true.
            IsShuttingDown = true;
        }

        /// <summary>
        /// Sets whether a sync operation has been requested to stop.
        /// </summary>
        /// <param name="isSyncCanceled">Whether a sync operation has been requested to stop.</param>
        public void SetIsSyncCanceled(bool isSyncCanceled)
        {
            // Unlike the other setters, this one sends no message.
            this.IsSyncCanceled = isSyncCanceled;
        }

        /// <summary>
        /// Sets whether a sync is in progress.
        /// </summary>
        /// <param name="isInProgress">Whether a Sync is in progress.</param>
        public void SetIsSyncInProgress(bool isInProgress)
        {
            this.IsSyncInProgress = isInProgress;
            // Sent on every call so views can re-read IsSyncInProgress.
            _messenger.Send(new SyncInProgressStateChangedMessage());
        }

        /// <summary>
        /// Sets whether an update for this syc agent is available.
        /// </summary>
        /// <param name="value">Whether an update for this Sync agent is available.</param>
        public void SetIsSyncAgentUpdateAvailable(bool value) => this.IsSyncAgentUpdateAvailable = value;

        /// <summary>
        /// Sets whether an optional update was delayed by the user.
        /// </summary>
        /// <param name="value">Whether the optional update was delayed.</param>
        public void SetIsRemindMeLaterSelected(bool value)
        {
            IsRemindMeLaterSelected = value;
            // Sent for both true and false.
            _messenger.Send(new UserOptForDelayUpdateMessage());
        }
    }
}
