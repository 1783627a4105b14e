/*
 * Specializes TelemetryPublisher by requiring the core exception information provider. All
 * publishing behaviour comes from the base class, which receives the messenger, both factories,
 * the context provider and the exception provider unchanged.
 */
using GalaSoft.MvvmLight.Messaging;

using Melvivex.Shadow.Core.Shadow.Logging.ExceptionInformationProviders;
using Melvivex.Shadow.Core.Shadow.Logging.Factories;

namespace Melvivex.Shadow.Core.Shadow.Logging
{
    /// <summary>
    /// Narrowing the parameter to CoreExceptionInformationProvider means any caller must supply
    /// that provider type.
    /// </summary>
    public class CoreTelemetryPublisher : TelemetryPublisher
    {
        /// <summary>
        /// Calls the base parameterless constructor, so no dependencies are passed in this way.
        /// </summary>
        public CoreTelemetryPublisher()
        {
        }

        /// <summary>   Initializes a new instance of the core telemetry publisher class. </summary>
        public CoreTelemetryPublisher(IMessenger messenger,
                                      ITimestampTelemetryFactory timestampTelemetryFactory,
                                      IErrorTelemetryFactory errorTelemetryFactory,
                                      ITelemetryContextProvider telemetryContextProvider,
                                      CoreExceptionInformationProvider exceptionInformationProvider)
            : base(
                messenger,
                timestampTelemetryFactory,
                errorTelemetryFactory,
                telemetryContextProvider,
                exceptionInformationProvider)
        {
        }
    }
}
