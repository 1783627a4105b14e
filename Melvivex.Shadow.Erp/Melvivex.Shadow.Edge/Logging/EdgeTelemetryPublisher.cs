/*
 * Specializes the shared telemetry publisher for the edge project; it adds no behavior and only
 * narrows the exception information provider accepted by the dependency-passing constructor.
 */
using Melvivex.Shadow.Core.Shadow.Logging;
using Melvivex.Shadow.Core.Shadow.Logging.ExceptionInformationProviders;
using Melvivex.Shadow.Core.Shadow.Logging.Factories;

namespace Melvivex.Shadow.Edge.Logging
{
    public class EdgeTelemetryPublisher : TelemetryPublisher
    {
        /// <summary>
        /// Implicitly runs the base parameterless constructor, leaving any default wiring to it.
        /// </summary>
        public EdgeTelemetryPublisher()
        {
        }

        /// <summary>
        /// Forwards each dependency unchanged, in the base constructor's order.
        /// </summary>
        public EdgeTelemetryPublisher(
            ITelemetrySender telemetrySender,
            ITimestampTelemetryFactory timestampTelemetryFactory,
            IErrorTelemetryFactory errorTelemetryFactory,
            ITelemetryContextProvider contextProvider,
            EdgeExceptionInformationProvider exceptionInformationProvider)
            : base(
                telemetrySender,
                timestampTelemetryFactory,
                errorTelemetryFactory,
                contextProvider,
                exceptionInformationProvider)
        {

        }
    }
}
