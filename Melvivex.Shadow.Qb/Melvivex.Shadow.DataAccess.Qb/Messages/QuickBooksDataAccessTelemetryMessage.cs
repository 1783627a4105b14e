/*
 * Pairs a telemetry name with a payload object; the constructor rejects a null name or value, but
 * the settable properties can be set to null later.
 */
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Messages
{
    public class QuickBooksDataAccessTelemetryMessage
    {
        public QuickBooksDataAccessTelemetryMessage(string telemetryName, object value)
        {
            telemetryName.RequireNotNull("telemetryName");
            value.RequireNotNull("value");

            TelemetryName = telemetryName;
            Value = value;
        }

        public string TelemetryName { get; set; }
        public object Value { get; set; }
    }
}
