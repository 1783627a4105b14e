/*
 * Packages the outcome of a table capability check (valid names, invalid names and the exception
 * per table) as a dynamic telemetry record that is built fresh on each read.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using RalveVio.Telemetry;

namespace Melvivex.Shadow.Edge.Logging
{
    public class SyncCapabilitiesMessageBody : ITelemeterizable
    {
        public List<string> ValidTableNames { get; set; }
        public List<string> InvalidTableNames { get; set; }
        public Dictionary<string, Exception> ExceptionByTable { get; set; }

        public ExpandoObject TelemetryInformation
        {
            get
            {
                dynamic expandoObject = new ExpandoObject();

                expandoObject.ValidTableNames = ValidTableNames;
                // The count falls back to 0 when a list is null, while the list itself is passed
                // through as null.
                expandoObject.ValidTableCount = ValidTableNames?.Count ?? 0;

                expandoObject.InvalidTableNames = InvalidTableNames;
                expandoObject.InvalidTableCount = InvalidTableNames?.Count ?? 0;

                expandoObject.Exceptions = ExceptionByTable;
                return expandoObject;
            }
        }
    }
}
