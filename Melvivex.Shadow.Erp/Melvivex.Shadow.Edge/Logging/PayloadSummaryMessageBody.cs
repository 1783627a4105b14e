/*
 * Turns a request payload into a dynamic telemetry record for logging. Each read of
 * TelemetryInformation builds a fresh ExpandoObject that flags a null payload and copies its
 * creation time and organizational unit. Export details come from the payload's own summary
 * extension, and import details come from reflecting over every public property of its import
 * section.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using Melvivex.Shadow.Edge.Extensions;
using Melvivex.Shadow.Edge.Xml;
using RalveVio.Telemetry;

namespace Melvivex.Shadow.Edge.Logging
{
    public class PayloadSummaryMessageBody : ITelemeterizable
    {
        public request Payload { get; set; }

        public ExpandoObject TelemetryInformation
        {
            get
            {
                dynamic expandoObject = new ExpandoObject();

                expandoObject.IsRequestNull = Payload == null;
                expandoObject.CreationTime = Payload?.requestCreationTime;
                expandoObject.OrganizationalUnit = Payload?.organizationalUnit;

                expandoObject.ExportRequests = Payload?.GetExportRequestSummary();

                expandoObject.ImportSummary = GetImportSummary(Payload);

                return expandoObject;
            }
        }

        private static ImportSummary GetImportSummary(request payload)
        {
            if (payload == null) return null;
            // Only import properties whose values are non-empty IEnumerable<object> sequences are
            // counted, so a property holding three items maps its name to 3. Null or empty values,
            // and values not usable as IEnumerable<object>, are left out. If import is null,
            // EntityCountByName is null.
            return new ImportSummary()
            {
                HasInput = payload.PayloadHasInput(),
                EntityCountByName = payload.import?.GetType().GetProperties()
                    .Select(x => new {property = x, value = x.GetValue(payload.import) as IEnumerable<object>})
                    .Where(x => x.value != null && x.value.Any()).ToList().Select(x => new
                    {
                        RequestName = x.property.Name,
                        Count = x.value.Count()
                    })
                    .ToDictionary(t => t.RequestName, t => t.Count)
            };
        }

        public class ExportRequestItemSummary
        {
            public string CheckpointToken { get; set; }
            public string Name { get; set; }
        }

        public class ImportSummary
        {
            public Dictionary<string, int> EntityCountByName { get; set; }
            public bool HasInput { get; set; }
        }
    }
}
