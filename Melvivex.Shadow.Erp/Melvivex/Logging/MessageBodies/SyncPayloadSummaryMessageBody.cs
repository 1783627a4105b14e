/*
 * Summarizes a sync request for telemetry with its creation time, organizational unit, the names
 * of export requests that are set, and per-property counts of import entities. The summary is
 * rebuilt on every read of TelemetryInformation, so it reflects Payload at that moment.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Melvivex.Logging.Extensions;
using Melvivex.Shadow.Dynamics.Contracts;
using RalveVio.Telemetry;
using Melvivex.Shadow.Dynamics.Extensions;

namespace Melvivex.Logging.MessageBodies
{
    public class SyncPayloadSummaryMessageBody : ITelemeterizable
    {
        public request Payload { get; set; }

        /// <summary>
        ///     Dynamically builds an ExpandoObject for use by the telemetry serializer.
        ///     Add any new properties you want to include in telemetry here as dynamic assignments on expandoObject.
        /// </summary>
        public ExpandoObject TelemetryInformation
        {
            get
            {
                dynamic expandoObject = new ExpandoObject();
                expandoObject.RequestCreationTime = Payload?.requestCreationTime;
                expandoObject.OrganizationalUnit = Payload?.organizationalUnit;
                // Null when Payload or its export is null, because the null-conditional skips
                // GetRequestNames, whose own null case gives an empty list.
                expandoObject.ExportRequests = Payload?.export?.GetRequestNames();
                expandoObject.ImportRequests = GetImportSummary(Payload?.import);

                return expandoObject;

            }
        }

        private static ImportSummary GetImportSummary(requestImport import)
        {
            var importType = import?.GetType();
            // Keeps properties whose value is a non-empty IEnumerable<object>, so strings and
            // empty arrays are dropped. For example, a property holding three records becomes Name
            // -> 3. With a null import the whole chain yields null.
            var entityCountByName = importType?.GetProperties()
                .Select(x => new { Property = x, Value = x.GetValue(import) as IEnumerable<object> })
                .Where(x => x.Value != null && x.Value.Any())
                .ToList()
                .Select(x => new { RequestName = x.Property.Name, Count = x.Value.Count() })
                .ToDictionary(t => t.RequestName, t => t.Count);

            // Always returns an instance; HasInput is false when import is null.
            var importSummary = new ImportSummary
            {
                EntityCountByName = entityCountByName,
                HasInput = import?.HasInput() == true
            };
            return importSummary;
        }

        public class ImportSummary
        {
            public Dictionary<string, int> EntityCountByName { get; set; }
            public bool HasInput { get; set; }
        }
    }
}
