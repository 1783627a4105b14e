/*
 * Defines an interface that exposes telemetry details as a dynamic ExpandoObject.
 */
using System.Dynamic;

namespace RalveVio.Telemetry
{
    public interface ITelemeterizable
    {
        ExpandoObject TelemetryInformation { get; }
    }
}
