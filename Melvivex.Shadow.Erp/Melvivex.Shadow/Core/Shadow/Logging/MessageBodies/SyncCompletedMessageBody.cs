/*
 * Captures the outcome flags of a finished sync together with its sync option and exposes them as
 * a telemetry record. The values are fixed at construction, either passed in directly or copied
 * from a synchronization result. Each read of TelemetryInformation builds a fresh dynamic object
 * from them.
 */
namespace Melvivex.Shadow.Core.Shadow.Logging.MessageBodies
{
    using System.Dynamic;

    using JetBrains.Annotations;

    using RalveVio.Core.CodeContracts;
    using Melvivex.Shadow.Core.Properties;
    using RalveVio.Telemetry;

    public class SyncCompletedMessageBody : ITelemeterizable
    {
        public SyncCompletedMessageBody(bool isPendingCompletion, bool isCanceled, bool hasErrors, SyncOption syncOption)
        {
            this.IsPendingCompletion = isPendingCompletion;
            this.HasErrors = hasErrors;
            this.IsCanceled = isCanceled;
            this.SyncOption = syncOption;
        }

        /// <summary>
        /// Checks the result for null before any property read, then copies its three flags as they
        /// stand now, so later changes to the result do not show up here.
        /// </summary>
        public SyncCompletedMessageBody([NotNull] ISynchronizationResult syncResult, SyncOption syncOption)
        {
            CodeContractExtensions.RequireNotNull(syncResult, () => syncResult);

            this.IsPendingCompletion = syncResult.IsSyncPendingCompletion;
            this.HasErrors = syncResult.HasErrors;
            this.IsCanceled = syncResult.IsSyncCanceled;
            this.SyncOption = syncOption;
        }

        public bool IsPendingCompletion { get; }

        public bool HasErrors { get; }

        public bool IsCanceled { get; }

        public SyncOption SyncOption { get; }

        public ExpandoObject TelemetryInformation
        {
            get
            {
                dynamic telemetry = new ExpandoObject();
                telemetry.IsPendingCompletion = IsPendingCompletion;
                telemetry.HasErrors = HasErrors;
                telemetry.IsCanceled = IsCanceled;
                // The option is written under the key SyncType, and a null option falls back to
                // the resource default rather than leaving the entry null.
                telemetry.SyncType = this.SyncOption?.ToString() ?? Resources.DefaultSyncTypeForTelemetry;
                return telemetry;
            }
        }
    }
}
