namespace Melvivex.Shadow
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using GalaSoft.MvvmLight.Messaging;
    using log4net;
    using Melvivex.Shadow.BusEvents;
    using Melvivex.Shadow.Core;
    using Melvivex.Shadow.Core.Shadow.Logging;
    using Melvivex.Shadow.Core.Shadow.Logging.MessageBodies;
    using RalveVio.Core.CodeContracts;
    using Melvivex.Shadow.Core.Properties;
    using RalveVio.Core.Log;
    using RalveVio.Core.VpAuth;

    /// <summary>
    /// Checks if a new version of the install is available.
    /// </summary>
    public class InteractiveSyncAgentVersionChecker : ISyncAgentVersionChecker
    {
        private readonly ISyncAgentContext _syncAgentContext;
        private readonly IMessenger _messenger;
        private readonly IFileVersionExtractor _fileVersionExtractor;
        private readonly IVpSession _vpSession;
        private readonly ILog _log;
        private readonly CoreTelemetryPublisher _telemetryPublisher;

        /// <summary>
        /// Initializes a new instance of the <see cref="InteractiveSyncAgentVersionChecker" /> class.
        /// </summary>
        public InteractiveSyncAgentVersionChecker(ISyncAgentContext syncAgentContext, IMessenger messenger, IFileVersionExtractor fileVersionExtractor, IVpSession vpSession, CoreTelemetryPublisher telemetryPublisher, ILogManager logManager)
        {
            // Only the log manager is checked; the other dependencies are stored as given.
            logManager.RequireNotNull(() => logManager);

            this._syncAgentContext = syncAgentContext;
            this._messenger = messenger;
            this._fileVersionExtractor = fileVersionExtractor;
            this._vpSession = vpSession;
            this._telemetryPublisher = telemetryPublisher;
            this._log = logManager.GetLogger(this.GetType());
        }

        /// <summary>
        /// Action to take when an update is mandatory.
        /// </summary>
        public void MandatoryAction()
        {
            _messenger.Send(new SyncAgentUpdateMandatoryMessage
            {
                ConfirmPrompt = Resources.SyncAgentMandatoryUpdateMessage
            });
        }

        /// <summary>
        /// Action to prompt the user when the update is optional.
        /// </summary>
        public bool UserConfirmToUpdateWhenOptional()
        {
            // Once the user has chosen to be reminded later, no prompt is shown again until that
            // flag is cleared.
            if (_syncAgentContext.IsRemindMeLaterSelected)
            {
                return false;
            }

            // Stays true unless the No action runs while Send is executing, which needs a
            // synchronous receiver.
            var userConfirmsUpdate = true;

            _messenger.Send(new SyncAgentUpdateCustomMessage()
            {
                ConfirmPrompt = Resources.SyncAgentOptionalUpdateMessage,
                YesString = Resources.MessageDownload,
                NoString = Resources.MessageRemindMeLater,
                NoAction = () =>
                {
                    _syncAgentContext.SetIsRemindMeLaterSelected(true);
                    userConfirmsUpdate = false;
                }
            });

            return userConfirmsUpdate;
        }

        /// <summary>
        /// Indicates whether a selected product should be updated.
        /// </summary>
        /// <returns>Whether a product update should be performed.</returns>
        public bool ShouldSyncAgentUpdate()
        {
            // Determine whether an update is available
            switch (this.CheckSyncAgentVersionAgainstMelvivex())
            {
                case UpdateRequiredEnum.None:
                    return false;
                case UpdateRequiredEnum.Mandatory:
                    this.MandatoryAction();
                    return true;
                case UpdateRequiredEnum.Optional:
                    // The available flag is set before prompting, so it stays true even when the
                    // user declines.
                    this._syncAgentContext.SetIsSyncAgentUpdateAvailable(value: true);
                    return this.UserConfirmToUpdateWhenOptional();
            }

            // Reached for any value the server returns outside the three named cases.
            return false;
        }        

        /// <summary>
        /// Checks if the current version of the sync agent is newer.
        /// </summary>
        /// <returns>Whether the current product has an update.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private UpdateRequiredEnum CheckSyncAgentVersionAgainstMelvivex()
        {
            try
            {                
                var productVersion = this._fileVersionExtractor.Execute();
                // The package is always sent as GP, whatever package the context reports.
                var checkForUpdateUri =
                    new Uri(
                        Settings.Default.WebApiServer,
                        new Uri(
                            $"SyncAgentUpdate/UpdateRequired?accountingpackage=GP&version={productVersion}",
                            UriKind.Relative));

                // get latest version from the web API
                using (var response = this._vpSession.Get(checkForUpdateUri))
                {
                    // The body must be a bare integer; 0, 1 and 2 map to None, Optional and
                    // Mandatory in declaration order.
                    var updateRequiredEnum =
                        (UpdateRequiredEnum)int.Parse(response.Content.ReadAsStringAsync().Result);

                    return updateRequiredEnum;
                }
            }
            catch (Exception ex)
            {
                this._telemetryPublisher.PublishErrorTelemetry("CheckSyncAgentVersionException", ex);
                this._log.WarnFormat("Failed to check for available update. Ex: {0}", ex);
            }

            return UpdateRequiredEnum.None;
        }

        private enum UpdateRequiredEnum
        {
            /// <summary>
            /// Indicates no update
            /// </summary>
            None,

            /// <summary>
            /// Indicates an update is available, but not required
            /// </summary>
            Optional,

            /// <summary>
            /// Indicates that an update is required
            /// </summary>
            Mandatory
        }
    }
}
