/*
 * Downloads the sync agent installer on a background task and writes it to the file the handler
 * names. On success it calls the handler's HandleDownloadSuccess on the UI thread and publishes
 * telemetry. On any exception it publishes error telemetry and, on the UI thread, sends
 * SyncAgentNeedToCloseMessage with the error text through the default messenger. Execute returns
 * before the download finishes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Melvivex.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.Logging;
using RalveVio.Core.VpAuth;

namespace Melvivex.Shadow.OAuth {
    using RalveVio.Core.CodeContracts;

    public class DownloadAgentRequest : IDownloadAgentRequest {
        private readonly IMelvivexContext _melvivexContext;
        private readonly IVpSession _vpSession;
        private readonly CoreTelemetryPublisher _telemetryPublisher;


        /// <summary>
        /// Only the context is checked here; the session and telemetry publisher are first used
        /// inside the background task.
        /// </summary>
        public DownloadAgentRequest(IMelvivexContext melvivexContext, IVpSession vpSession, CoreTelemetryPublisher telemetryPublisher) {
            melvivexContext.RequireNotNull("melvivexContext");

            _melvivexContext = melvivexContext;
            _vpSession = vpSession;
            _telemetryPublisher = telemetryPublisher;
        }


        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters",
            MessageId = "Melvivex.Shadow.SyncLogger.Warn(System.String)")]
        public void Execute(IDownloadAgentHandler handler) {
            handler.RequireNotNull("handler");

            var task = new TaskFactory();
            // The task is neither returned nor awaited, so callers learn the outcome only through
            // the handler callback or the close message.
            task.StartNew(() => {
                try {
                    var response = _vpSession.Get(_melvivexContext.DownloadSyncAgentInstallerUri);
                    // Create truncates a file chosen for overwriting, so no bytes of it stay behind.
                    using (var fs = File.Create(handler.TargetFileName)) {
                        // Wait blocks the worker thread until every byte is copied, so the using
                        // block does not close the file early.
                        response.Content.CopyToAsync(fs).Wait();
                    }

                    // Success is reported before telemetry. If publishing then throws, the catch
                    // block still runs and also sends the close message.
                    DispatcherHelper.CheckBeginInvokeOnUI(handler.HandleDownloadSuccess);
                    _telemetryPublisher.PublishSingleValueTelemetryMessage("DownloadingSyncInstaller", _melvivexContext.DownloadSyncAgentInstallerUri);
                }
                catch (Exception ex) {
                    _telemetryPublisher.PublishErrorTelemetry("DownloadSyncAgentException", ex, "");
                    // The close message is sent via Messenger.Default, not an injected messenger,
                    // so it reaches only Default's listeners.
                    DispatcherHelper.CheckBeginInvokeOnUI(
                        () => Messenger.Default.Send(new SyncAgentNeedToCloseMessage { ConfirmPrompt = "The update download failed:\n" + ex.Message }));
                }
            });
        }
    }
}
