/*
 * Exposes telemetry as an ExpandoObject, whose members are added at runtime.
 */
using System.Dynamic;

namespace Melvivex.Shadow.Domain.Sync
{
    public interface ITelemeterizable
    {
        ExpandoObject TelemetryInformation { get; }
    }
}
