/*
 * Holds the outcome of an email edit for one trading-partner filter setting and turns it into an
 * ExpandoObject for telemetry, with the entity's type, name and company nested under Entity.
 */
using System.Dynamic;
using Melvivex.Shadow.Core.Shadow.DataContract;
using RalveVio.Telemetry;

namespace Melvivex.Shadow.Adapter.Shared.Logging.TelemetryMessageBodies
{
    public class EditEmailResultMessageBody : ITelemeterizable
    {
        public TradingPartnerFilterSetting Entity { get; set; }
        public EditEmailResult Result { get; set; }
        public string ResultText { get; set; }

        public ExpandoObject TelemetryInformation
        {
            get
            {
                dynamic eo = new ExpandoObject();
                eo.Entity = new ExpandoObject();
                // If Entity is null, Type, Name and Company all become null instead of throwing,
                // and the nested Entity object is still created.
                eo.Entity.Type = Entity?.PartnerType.ToString();
                eo.Entity.Name = Entity?.Name;
                eo.Entity.Company = Entity?.Company;
                eo.ResultDescription = ResultText?.Trim();
                // Result is a non-nullable enum, so it always gives a name, and Success when the
                // property was never set.
                eo.Result = Result.ToString();
                return eo;
            }
        }
    }

    public enum EditEmailResult
    {
        Success,
        Failure
    }
}
