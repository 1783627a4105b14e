/*
 * Wraps one value of any type as Value; the parameterless constructor leaves it null, so it can be
 * set later through the public setter.
 */
using Melvivex.Shadow.Client.Integration.Telemetry;

namespace Melvivex.Shadow.Client.Integration.Bus
{
    /// <summary>
    /// Sends a single value to telemetry.
    /// </summary>
    public class SingleValueTelemetryMessage : TelemetryMessage
    {
        public SingleValueTelemetryMessage()
        {
            
        }

        public SingleValueTelemetryMessage(object value)
        {
            Value = value;
        }

        public object Value { get; set; }
    }
}
