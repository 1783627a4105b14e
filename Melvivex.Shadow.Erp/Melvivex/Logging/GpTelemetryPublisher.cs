/*
 * Subclasses TelemetryPublisher to require a GpExceptionInformationProvider, which the full
 * constructor forwards, with the other dependencies unchanged, to the base.
 */
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Core.Shadow.Logging;
using Melvivex.Shadow.Core.Shadow.Logging.Factories;

namespace Melvivex.Logging
{
    public class GpTelemetryPublisher : TelemetryPublisher
    {
        /// <summary>
        /// Implicitly calls the base parameterless constructor; nothing is set here.
        /// </summary>
        public GpTelemetryPublisher()
        {
        }

        public GpTelemetryPublisher(IMessenger messenger, ITimestampTelemetryFactory timestampTelemetryFactory,
            IErrorTelemetryFactory errorTelemetryFactory, ITelemetryContextProvider telemetryContextProvider,
            GpExceptionInformationProvider exceptionInformationProvider) : base(messenger,
            timestampTelemetryFactory, errorTelemetryFactory, telemetryContextProvider, exceptionInformationProvider)
        {
        }
    }
}
