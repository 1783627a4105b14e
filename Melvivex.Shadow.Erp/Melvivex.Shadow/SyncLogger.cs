/*
 * Writes each event twice: as a text line to the log4net logger named for the sender type, and as
 * a JSON TransportTelemetryContext to the "LegacyTelemetryLogger" logger. Both outputs depend on
 * the level of this class's own logger. Every context carries a session id fixed for the life of
 * the instance. It also carries user, company and agent title, looked up when the event is logged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DORSANO.Sync.Contracts.Telemetry;
using log4net;
using CommonServiceLocator;
using Newtonsoft.Json;
using Melvivex.Shadow.Core.Shadow.Resources;

namespace Melvivex.Shadow {
    using Logging;
    using RalveVio.Core.CodeContracts;

    public class SyncLogger : ISyncLogger {
        private const string ApplicationName = "Melvivex";
        private readonly IERPStringResources _erpStringResources;
        private readonly ILog logger = LogManager.GetLogger(typeof (SyncLogger));
        /// <summary>
        /// Kept as a string for the payload and parsed back into a Guid for ContextId in
        /// CreateTelemetryContext.
        /// </summary>
        private readonly string sessionId = CombGuidFactory.Create().ToString();
        private readonly ILog telemetryLogger = LogManager.GetLogger("LegacyTelemetryLogger");


        public SyncLogger(IERPStringResources erpStringResources) {
            _erpStringResources = erpStringResources;
        }


        /// <summary>
        /// ToString includes the stack trace and inner exceptions, so all of them end up in the
        /// message text.
        /// </summary>
        public void TelemetryError<TSender>(Exception exception) {
            exception.RequireNotNull("exception");

            TelemetryError<TSender>(exception.ToString());
        }


        public void TelemetryError<TSender>(string message) {
            // The check uses this class's logger, so when it has errors off, nothing is written
            // even if the sender's logger would accept errors.
            if (!logger.IsErrorEnabled) {
                return;
            }

            string log = $"Event = {"SyncAgent.Error"}, Message = {message}";
            LogManager.GetLogger(typeof(TSender)).Error(log);

            TransportTelemetryContext context = CreateTelemetryContext();

            var telemetryMessage = new TransportTelemetryMessage {
                EventName = "SyncAgent.Error",
                ErrorType = "SyncAgent.Error",
                TimestampUtc = DateTime.UtcNow
            };

            // The error message carries SessionId and Message in its payload but, unlike
            // TelemetryInfo, no Feature.
            telemetryMessage.Payload.Add("SessionId", sessionId);
            telemetryMessage.Payload.Add("Message", message);
            context.Messages.Add(telemetryMessage);

            string json = JsonConvert.SerializeObject(context);
            telemetryLogger.Error(json);
        }


        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed",
            Justification = "sync logger is only used internally")]
        public void TelemetryInfo<TSender>(string eventName, string payload = "", string feature = "Tick",
                                           Dictionary<string, object> data = null) {
            TelemetryInfo(typeof(TSender), eventName, payload, feature, data);
        }


        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed",
            Justification = "sync logger is only used internally")]
        public void TelemetryInfo(Type senderType, string eventName, string payload = "", string feature = "Tick",
                                   Dictionary<string, object> data = null) {
            eventName.RequireNotNull("eventName");

            // Gated on this class's logger, as in TelemetryError.
            if (!logger.IsInfoEnabled) {
                return;
            }

            // Example: event "Start", default feature "Tick", payload "ok" and data {Count: 3}
            // give "Event = Start, feature = Tick, Message = ok, Data = Count: 3".
            var log = $"Event = {eventName}, feature = {feature}";
            if (!String.IsNullOrEmpty(payload)) {
                log += $", Message = {payload}";
            }

            if (data != null) {
                log += ", Data = ";
                log += string.Join(", ", data.Select(x => $"{x.Key}: {x.Value}").ToArray());
            }

            LogManager.GetLogger(senderType).Info(log);

            var context = CreateTelemetryContext();

            var telemetryMessage = new TransportTelemetryMessage {
                EventName = eventName,
                TimestampUtc = DateTime.UtcNow,
            };
            if (!String.IsNullOrEmpty(payload)) {
                telemetryMessage.Payload.Add("Message", payload);
            }

            if (data != null) {
                foreach (var keyValuePair in data) {
                    // Assignment by key lets a data entry named Message replace the payload text.
                    // Values are stored as their ToString form.
                    telemetryMessage.Payload[keyValuePair.Key] = keyValuePair.Value.ToString();
                }
            }

            telemetryMessage.Payload.Add("Feature", feature);
            telemetryMessage.Payload.Add("SessionId", sessionId);

            context.Messages.Add(telemetryMessage);
            string json = JsonConvert.SerializeObject(context);
            telemetryLogger.Info(json);
        }


        private TransportTelemetryContext CreateTelemetryContext() {
            // Resolved on every call through the service locator, so each event needs
            // ISyncSettings and IMelvivexContext registered. Reading ApplicationInstanceId may also
            // save the settings file the first time.
            ISyncSettings syncSettings = ServiceLocator.Current.GetInstance<ISyncSettings>();

            IMelvivexContext context = ServiceLocator.Current.GetInstance<IMelvivexContext>();

            // A missing user or company id becomes an empty string instead of being left out.
            string userId = context.CurrentUserId.HasValue ? context.CurrentUserId.Value.ToString() : String.Empty;
            string companyId = context.CurrentCompanyId.HasValue ? context.CurrentCompanyId.Value.ToString() : String.Empty;

            var telemetryContext = new TransportTelemetryContext {
                ApplicationInstanceId = syncSettings.ApplicationInstanceId,
                ApplicationName = ApplicationName,
                ApplicationVersion = Process.GetCurrentProcess().MainModule.FileVersionInfo.FileVersion,
                ContextId = Guid.Parse(sessionId),
                HostName = Environment.MachineName,
            };

            telemetryContext.AdditionalData.Add("UserId", userId);
            telemetryContext.AdditionalData.Add("UserName", context.SignedInUser);
            telemetryContext.AdditionalData.Add("CompanyId", companyId);
            telemetryContext.AdditionalData.Add("CurrentCompany", context.CurrentCompany);
            // Records which ERP this agent serves, taken from the injected string resources.
            telemetryContext.AdditionalData.Add("SyncAgent", _erpStringResources.ErpTitle);

            return telemetryContext;
        }
    }
}
