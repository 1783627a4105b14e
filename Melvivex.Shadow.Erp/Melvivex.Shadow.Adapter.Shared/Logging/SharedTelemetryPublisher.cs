/*
 * Telemetry publisher for the shared adapter. It adds no behaviour to TelemetryPublisher, but its
 * constructor requires a SharedExceptionInformationProvider, so the shared error keys are
 * registered.
 */
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Core.Shadow.Logging;
using Melvivex.Shadow.Core.Shadow.Logging.Factories;

namespace Melvivex.Shadow.Adapter.Shared.Logging
{
    public class SharedTelemetryPublisher : TelemetryPublisher
    {
        public SharedTelemetryPublisher()
        {
        }

        /// <summary>
        /// Forwards every dependency to the base publisher unchanged.
        /// </summary>
        public SharedTelemetryPublisher(IMessenger messenger, ITimestampTelemetryFactory timestampTelemetryFactory,
            IErrorTelemetryFactory errorTelemetryFactory, ITelemetryContextProvider telemetryContextProvider,
            SharedExceptionInformationProvider exceptionInformationProvider)
            : base(messenger, timestampTelemetryFactory, errorTelemetryFactory, telemetryContextProvider, exceptionInformationProvider)
        {
        }
    }
}
