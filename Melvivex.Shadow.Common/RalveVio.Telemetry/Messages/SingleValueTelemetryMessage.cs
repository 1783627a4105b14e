/*
 * Telemetry message that wraps one arbitrary value; its constructors create a fresh App, replacing
 * the one the base constructor made.
 */
namespace RalveVio.Telemetry.Messages
{
    public class SingleValueTelemetryMessage : BaseTelemetryMessage
    {
        public SingleValueTelemetryMessage()
        {
            App = new TelemetryApp();
        }

        public SingleValueTelemetryMessage(object value) : this()
        {
            Value = value;
        }

        public object Value { get; set; }
    }
}
