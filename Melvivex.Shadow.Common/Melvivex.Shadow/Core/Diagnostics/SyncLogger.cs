using System;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using DORSANO.Sync.Contracts.Telemetry;
using RalveVio.Core;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Core.Diagnostics
{
    /// <summary>
    /// Provides a simple and static logging interface. All this intelligence is currently encapsulated in Log4Net.
    /// </summary>
    public static class SyncLogger
    {
        private const string ApplicationName = "RalveVio.Qb";
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(SyncLogger).Name);
        /// <summary>
        /// One id per process, created on first use of this class; it tags every telemetry record
        /// and is the context id.
        /// </summary>
        private static readonly string SessionId = CombGuidFactory.Create().ToString();
        /// <summary>
        /// Separate named logger so telemetry JSON can be routed apart from normal logs.
        /// </summary>
        private static readonly log4net.ILog TelemetryLogger = log4net.LogManager.GetLogger("TelemetryLogger");

        #region Public methods
        /// <summary>
        /// Logs a message at the Debug level.
        /// </summary>
        /// <param name="message">The message to log.</param>
        public static void Debug(string message)
        {
            if (Logger.IsDebugEnabled) Logger.Debug(message);
        }

        /// <summary>
        /// Logs a message at the Debug level. The message callback
        /// is only called if the Debug level is enabled; this is
        /// different than simply passing a string message.
        /// </summary>
        /// <param name="messageCallback">The message callback.</param>
        /// <exception cref="ArgumentNullException"><paramref name="messageCallback"/> is <c>null</c>.</exception>
        public static void Debug(Func<string> messageCallback)
        {
            messageCallback.RequireNotNull("messageCallback");
            if (Logger.IsDebugEnabled) Logger.Debug(messageCallback());
        }

        /// <summary>
        /// Logs a message at the Debug level.
        /// </summary>
        /// <param name="format">The format string.</param>
        /// <param name="args">The arguments.</param>
        public static void DebugFormat(string format, params object[] args)
        {
            if (Logger.IsDebugEnabled) Logger.DebugFormat(format, args);
        }

        /// <summary>
        /// Logs the exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        public static void Error(Exception exception)
        {
            if (Logger.IsErrorEnabled) Logger.Error("An exception occurred.", exception);
        }

        /// <summary>
        /// Logs a message at the Error level.
        /// </summary>
        /// <param name="message">The message to log.</param>
        public static void Error(string message)
        {
            if (Logger.IsErrorEnabled) Logger.Error(message);
        }

        /// <summary>
        /// Logs a message at the Error level.
        /// The message callback is only called if the Error level is enabled;
        /// this is different than simply passing a string message.
        /// </summary>
        /// <param name="messageCallback">The message callback.</param>
        /// <exception cref="ArgumentNullException"><paramref name="messageCallback"/> is <c>null</c>.</exception>
        public static void Error(Func<string> messageCallback)
        {
            messageCallback.RequireNotNull("messageCallback");
            if (Logger.IsErrorEnabled) Logger.Error(messageCallback());
        }

        /// <summary>
        /// Logs a message at the Error level.
        /// </summary>
        /// <param name="format">The format string.</param>
        /// <param name="args">The arguments.</param>
        public static void ErrorFormat(string format, params object[] args)
        {
            if (Logger.IsErrorEnabled) Logger.ErrorFormat(format, args);
        }

        /// <summary>
        /// Logs a message at the fatal level.
        /// </summary>
        /// <param name="exception">The exception to log.</param>
        public static void Fatal(Exception exception)
        {
            if (Logger.IsFatalEnabled) Logger.Fatal("A fatal exception occurred.", exception);
        }

        /// <summary>
        /// Logs a message at the Fatal level.
        /// The message callback is only called if the Fatal level is enabled;
        /// this is different than simply passing a string message.
        /// </summary>
        /// <param name="messageCallback">The message callback.</param>
        /// <exception cref="ArgumentNullException"><paramref name="messageCallback"/> is <c>null</c>.</exception>
        public static void Fatal(Func<string> messageCallback)
        {
            messageCallback.RequireNotNull("messageCallback");
            if (Logger.IsFatalEnabled) Logger.Fatal(messageCallback());
        }

        /// <summary>
        /// Logs a message at the Fatal level.
        /// </summary>
        /// <param name="format">The format string.</param>
        /// <param name="args">The arguments.</param>
        public static void FatalFormat(string format, params object[] args)
        {
            if (Logger.IsFatalEnabled) Logger.FatalFormat(format, args);
        }

        /// <summary>
        /// Logs a message at the Info level.
        /// </summary>
        /// <param name="message">The message to log.</param>
        public static void Info(string message)
        {
            if (Logger.IsInfoEnabled) Logger.Info(message);
        }

        /// <summary>
        /// Logs a message at the Info level.
        /// The message callback is always called; the result is
        /// only logged if the Info level is enabled.
        /// </summary>
        /// <param name="messageCallback">The message callback.</param>
        /// <exception cref="ArgumentNullException"><paramref name="messageCallback"/> is <c>null</c>.</exception>
        public static void Info(Func<string> messageCallback)
        {
            messageCallback.RequireNotNull("messageCallback");

            // Unlike the other callback overloads, the callback runs even when Info is disabled.
            string message = messageCallback();
            if (Logger.IsInfoEnabled) Logger.Info(message);
        }

        /// <summary>
        /// Logs a message at the Info level.
        /// </summary>
        /// <param name="format">The format string.</param>
        /// <param name="args">The arguments.</param>
        public static void InfoFormat(string format, params object[] args)
        {
            if (Logger.IsInfoEnabled) Logger.InfoFormat(format, args);
        }

        /// <summary>
        /// Logs a message at the Warn level.
        /// </summary>
        /// <param name="message">The message to log.</param>
        public static void Warn(string message)
        {
            if (Logger.IsWarnEnabled) Logger.Warn(message);
        }

        /// <summary>
        /// Logs a message at the Warn level.
        /// The message callback is only called if the Warn level is enabled;
        /// this is different than simply passing a string message.
        /// </summary>
        /// <param name="messageCallback">The message callback.</param>
        /// <exception cref="ArgumentNullException"><paramref name="messageCallback"/> is <c>null</c>.</exception>
        public static void Warn(Func<string> messageCallback)
        {
            messageCallback.RequireNotNull("messageCallback");
            if (Logger.IsWarnEnabled) Logger.Warn(messageCallback());
        }

        /// <summary>
        /// Logs a message at the Warn level.
        /// </summary>
        /// <param name="format">The format string.</param>
        /// <param name="args">The arguments.</param>
        public static void WarnFormat(string format, params object[] args)
        {
            if (Logger.IsWarnEnabled) Logger.WarnFormat(format, args);
        }
        #endregion

        #region Special loggers

        internal static void TelemetryInfo(string eventName, string payload, string feature)
        {
            eventName.RequireNotNull("eventName");
            // Telemetry events are skipped entirely, JSON included, when Info is disabled on the
            // main logger.
            if (!Logger.IsInfoEnabled) return;

            var infoMessage = string.Format("Event = {0}, feature = {1}", eventName, feature);

            if (!string.IsNullOrEmpty(payload))
            {
                infoMessage += string.Format(", Message = {0}", payload);
            }
            // Writes a readable line to the main log before the JSON record.
            Info(infoMessage);

            var context = CreateTelemetryContext();

            var message = new TransportTelemetryMessage
                              {
                                  EventName = eventName,
                                  TimestampUtc = DateTime.UtcNow
                              };
            if (!string.IsNullOrEmpty(payload))
            {
                message.Payload.Add("Message", payload);
            }

            // A null feature is stored as a null value in the payload.
            message.Payload.Add("Feature", feature);
            message.Payload.Add("SessionId", SessionId);

            context.Messages.Add(message);

            // One context with one message per record, written as a single JSON line.
            var json = JsonConvert.SerializeObject(context);
            TelemetryLogger.Info(json);
        }

        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "VpSyncQb")]
        internal static void TelemetryError(string message)
        {
            // Error telemetry depends on the main logger's Error level, not the telemetry
            // logger's.
            if (!Logger.IsErrorEnabled) return;

            var infoMessage = string.Format("Event = {0}, Message = {1}", "VpSyncQb.Error", message);
            Error(infoMessage);

            var context = CreateTelemetryContext();

            var error = new TransportTelemetryMessage
                        {
                            EventName = "VpSyncQb.Error",
                            ErrorType = "VpSyncQb.Error",
                            TimestampUtc = DateTime.UtcNow
                        };
            error.Payload.Add("SessionId", SessionId);
            // Added under a fixed key, so payload keys never clash in this new dictionary.
            error.Payload.Add("Message", message);
            context.Messages.Add(error);

            var json = JsonConvert.SerializeObject(context);
            TelemetryLogger.Error(json);
        }

        static TransportTelemetryContext CreateTelemetryContext()
        {
            var applicationVersion = string.Empty;
            // Outside a running ShadowApp the version is sent as an empty string.
            if (ShadowApp.Instance != null)
            {
                applicationVersion = ShadowApp.Instance.ApplicationVersion.ToString();
            }

            var context = new TransportTelemetryContext
                          {
                              ApplicationInstanceId = ShadowApp.ApplicationId.ToString(),
                              ApplicationName = ApplicationName,
                              ApplicationVersion = applicationVersion,
                              ContextId = Guid.Parse(SessionId),
                              HostName = System.Environment.MachineName
                          };
            return context;
        }
        #endregion
    }
}
