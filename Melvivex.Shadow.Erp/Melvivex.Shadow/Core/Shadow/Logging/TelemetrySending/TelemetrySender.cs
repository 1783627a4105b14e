/*
 * Routes telemetry messages from the messenger to a telemetry logger. The constructor subscribes
 * this instance to four message types. Single-value and timestamp messages go to LogInfoAsync, and
 * both error message types go to LogErrorAsync. Any exception thrown by the telemetry logger is
 * caught and written to the log4net log instead.
 */
namespace Melvivex.Shadow.Core.Shadow.Logging.TelemetrySending
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Net.Http;

    using GalaSoft.MvvmLight.Messaging;

    using log4net;

    using RalveVio.Core.CodeContracts;
    using RalveVio.Telemetry;
    using RalveVio.Telemetry.Messages;
    using RalveVio.Telemetry.Services;

    /// <summary>
    ///     Responsible for sending telemetry messages.
    /// </summary>
    public class TelemetrySender : ITelemetrySender
    {
        #region Fields

        /// <summary>
        ///     The messenger.
        /// </summary>
        private readonly IMessenger _messenger;

        /// <summary>
        /// Telemetry logger used to log entries.
        /// </summary>
        private readonly ITelemetryLogger _asyncTelemetryLogger;

        /// <summary>
        ///     The log.
        /// </summary>
        private readonly ILog _log;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Only the messenger is checked for null. Registration happens in the constructor, so
        /// messages sent before an instance exists are not received here.
        /// </summary>
        public TelemetrySender(IMessenger messenger, ITelemetryLogger telemetryLogger)
        {
            messenger.RequireNotNull("messenger");
            this._asyncTelemetryLogger = telemetryLogger;
            this._messenger = messenger;
            // The logger is named after the runtime type, so a subclass logs under its own name.
            this._log = LogManager.GetLogger(GetType());
            // MvvmLight matches the registered type argument to the type a message is sent as.
            // Both info types share one generic handler.
            this._messenger.Register<SingleValueTelemetryMessage>(this, LogInfoAsync);
            this._messenger.Register<TimestampTelemetryMessage>(this, LogInfoAsync);
            // The type argument must be exactly Exception. A message sent as ErrorTelemetryMessage
            // of a more specific exception type would not reach this handler.
            this._messenger.Register<ErrorTelemetryMessage<Exception>>(this, LogErrorAsync);
            this._messenger.Register<ItemsErrorTelemetryMessage<Exception, IEnumerable<ITelemeterizable>>>(
                this, 
                LogErrorAsync);
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///     Logs an information message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <typeparam name="T">Type of message.</typeparam>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void LogInfoAsync<T>(T message)
        where T : BaseTelemetryMessage
        {
            // The general catch stops a logger failure from propagating back through the messenger
            // into the code that sent the message.
            try
            {
                _asyncTelemetryLogger.LogInfo(message);
            }
            catch (Exception e)
            {
                this._log.Error(e);
            }
        }

        /// <summary>
        /// Logs an error message.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void LogErrorAsync<T>(T message)
        where T : BaseTelemetryMessage
        {
            // As in LogInfoAsync, a failure here is only recorded in the log4net log.
            try
            {
                _asyncTelemetryLogger.LogError(message);
            }
            catch (Exception e)
            {
                this._log.Error(e);
            }
        }

        #endregion
    }
}
