/*
 * Both Make overloads build an error telemetry message from an ExceptionInformation and the
 * exception itself.
 */
using System;
using System.Collections.Generic;
using Melvivex.Shadow.Core.Shadow.Logging.ExceptionInformationProviders;
using RalveVio.Telemetry;
using RalveVio.Telemetry.Messages;

namespace Melvivex.Shadow.Core.Shadow.Logging.Factories
{
    public interface IErrorTelemetryFactory
    {
        ErrorTelemetryMessage<Exception> Make(ExceptionInformation exceptionInformation, Exception ex);

        /// <summary>
        /// Also takes a sequence of ITelemeterizable items and returns the items-bearing message
        /// type instead.
        /// </summary>
        ItemsErrorTelemetryMessage<Exception, IEnumerable<ITelemeterizable>> Make(ExceptionInformation exceptionInformation, Exception ex,
            IEnumerable<ITelemeterizable> items);
    }
}
