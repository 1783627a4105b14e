/*
 * Listens for telemetry, validation-failure and QuickBooks data-access messages on the default
 * MvvmLight messenger and writes each one to the injected logger as a JSON envelope. Nothing is
 * logged until Execute has registered the handlers. Validation failures and data-access readings
 * are first rewrapped as SingleValueTelemetryMessage, stamped with the current telemetry context,
 * and then passed to LogInfo. LogInfo and LogError map, serialize and log on a thread-pool task,
 * so the sender does not wait for the logging to finish.
 */
using System;
using System.Threading.Tasks;
using AutoMapper;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Newtonsoft.Json;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Client.Integration.Telemetry;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.DataAccess.Qb.Messages;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Validators;
using Melvivex.Shadow.Service.Telemetry;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Service
{
    public class TelemetryService : ITelemetrySender
    {
        readonly ILog _telemetryLogger;

        public TelemetryService(ILog telemetryLogger)
        {
            _telemetryLogger = telemetryLogger;
        }

        public void Execute()
        {
            Messenger.Default.Register<PaymentsLoadedMessage>(this, LogInfo);
            Messenger.Default.Register<TimestampTelemetryMessage>(this, LogInfo);
            Messenger.Default.Register<PaymentResultsMessage>(this, LogInfo);
            Messenger.Default.Register<SingleValueTelemetryMessage>(this, LogInfo);
            // This name is fully qualified because the Service.Telemetry namespace also has a
            // TelemetryMessage, which is the AutoMapper target below.
            Messenger.Default.Register<Client.Integration.Telemetry.TelemetryMessage>(this, LogInfo);

            // MvvmLight matches the exact closed generic type, so a message sent with a narrower
            // exception type argument does not reach LogError.
            Messenger.Default.Register<ErrorTelemetryMessage<Exception>>(this, LogError);
            Messenger.Default.Register<ItemErrorTelemetryMessage<Exception, ITelemeterizable>>(this, LogError);
            Messenger.Default.Register<ItemsErrorTelemetryMessage<Exception, System.Collections.Generic.IEnumerable<ITelemeterizable>>>(this, LogError);

            Messenger.Default.Register<ValidationFailureMessage>(this, LogValidationFailure);

            Messenger.Default.Register<QuickBooksDataAccessTelemetryMessage>(this, LogQuickBooksDataAccessTelemetry);
        }

        void LogQuickBooksDataAccessTelemetry(QuickBooksDataAccessTelemetryMessage message)
        {
            message.RequireNotNull("message");
            // The message's Value becomes the single value, and its TelemetryName becomes the
            // logged name.
            var telemetryMessage = new SingleValueTelemetryMessage(message.Value)
                {
                    ContextId = TelemetryContextProvider.ContextId,
                    Session = TelemetryContextProvider.TelemetrySession,
                    Name = message.TelemetryName,
                };
            LogInfo(telemetryMessage);
        }

        void LogValidationFailure(ValidationFailureMessage message)
        {
            // The value is an anonymous object holding the entity type's simple name and the error
            // text, and every failure is logged under the fixed name ValidationError.
            var telemetryMessage = new SingleValueTelemetryMessage(new {EntityTypeName = message.EntityType.Name, ErrorMessage = message.ErrorMessage}) {
                ContextId = TelemetryContextProvider.ContextId,
                Session = TelemetryContextProvider.TelemetrySession,
                Name = "ValidationError",
            };
            LogInfo(telemetryMessage);
        }

        /// <summary>
        /// This one generic method serves every info message type, but AutoMapper must have a map
        /// configured from the message's runtime type to the service's TelemetryMessage.
        /// </summary>
        void LogInfo<T>(T message)
        {
            // The task is not awaited, so the caller returns at once and the order of log entries
            // across messages is not guaranteed.
            Task.Run(() =>
                {
                    // Any failure in mapping, serializing or logging is swallowed, so a bad
                    // message never reaches the sender.
                    try
                    {
                        _telemetryLogger.Info(JsonConvert.SerializeObject(new TelemetryEnvelope {
                            LogLevel = "Info",
                            Body = Mapper.Map<Telemetry.TelemetryMessage>(message)
                        }));
                    }
                    catch
                    {
                    }
                }).ConfigureAwait(false);
        }

        /// <summary>
        /// This attribute suppresses the analysis warning for the catch-all below; apart from that,
        /// the method mirrors LogInfo but logs at Error level.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void LogError<T>(T message)
        {
            Task.Run(() =>
                {
                    try
                    {
                        _telemetryLogger.Error(JsonConvert.SerializeObject(new TelemetryEnvelope {
                            LogLevel = "Error",
                            Body = Mapper.Map<Telemetry.TelemetryMessage>(message)
                        }));
                    }
                    catch
                    {
                    }
                }).ConfigureAwait(false);
        }
    }
}
