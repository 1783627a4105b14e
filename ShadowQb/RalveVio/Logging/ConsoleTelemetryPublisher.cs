/*
 * Specializes TelemetryPublisher without adding members of its own; one constructor forwards a
 * sender, both telemetry factories, a context provider and a console exception provider to the
 * base class.
 */
using AutoMapper;
using NHibernate.Linq;
using Melvivex.Shadow.Core.Shadow.Logging;
using Melvivex.Shadow.Core.Shadow.Logging.Factories;
using Melvivex.Shadow.Core.Shadow.Logging.ExceptionInformationProviders;

namespace RalveVio.Logging
{
    public class ConsoleTelemetryPublisher : TelemetryPublisher
    {
        /// <summary>
        /// Leaves all setup to the base class's parameterless constructor.
        /// </summary>
        public ConsoleTelemetryPublisher()
        {
        }

        /// <summary>
        /// The concrete ConsoleExceptionInformationProvider type means callers cannot pass another
        /// provider through this constructor; all five arguments reach the base unchanged and in
        /// the same order.
        /// </summary>
        public ConsoleTelemetryPublisher(ITelemetrySender telemetrySender,
            ITimestampTelemetryFactory timestampTelemetryFactory,
            IErrorTelemetryFactory errorTelemetryFactory,
            ITelemetryContextProvider contextProvider,
            ConsoleExceptionInformationProvider exceptionInformationProvider)
            : base(telemetrySender,
            timestampTelemetryFactory,
            errorTelemetryFactory,
            contextProvider,
            exceptionInformationProvider)
        {
        }
    }
}
