/*
 * Telemetry payload for a stored-procedure call that reports its name together with the named
 * parameters and values of the NHibernate query.
 */
using System.Dynamic;
using NHibernate;
using RalveVio.Telemetry;

namespace Melvivex.Shadow.Dynamics.Logging.MessageBodies
{
    public class QuerySummaryMessageBody : ITelemeterizable
    {
        public string StoredProcedureName { get; set; }
        public IQuery Query { get; set; }

        public ExpandoObject TelemetryInformation
        {
            get
            {
                // A new object is built on every read, so it shows the query's parameters at the
                // moment of reading.
                dynamic obj = new ExpandoObject();
                obj.StoredProcedureName = StoredProcedureName;
                obj.QueryParameters = Query.GetNamedParametersWithValues();
                return obj;
            }
        }
    }
}
