/*
 * Collects sync preview summaries under one classification and exposes them as an ExpandoObject
 * for telemetry, where each summary supplies its own TelemetryInformation.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Melvivex.Shadow.Adapter.Shared.ViewModels;
using RalveVio.Telemetry;

namespace Melvivex.Shadow.Adapter.Shared.Logging.TelemetryMessageBodies
{
    public class SyncPreviewSummariesMessageBody : ITelemeterizable
    {
        public string Classification { get; set; }
        public List<SyncPreviewSummaryInfo> PreviewSummaries { get; set; } = new List<SyncPreviewSummaryInfo>();

        public ExpandoObject TelemetryInformation
        {
            get
            {
                dynamic eo = new ExpandoObject();
                eo.Classification = Classification;
                // Select is lazy, so the summaries are projected when the telemetry is enumerated
                // rather than when this getter runs; null entries map to null, and a null list
                // gives null.
                eo.PreviewSummaries = PreviewSummaries?.Select(x => x?.TelemetryInformation);
                return eo;
            }
        }

        public void AddPreviewSummary(SyncPreviewSummaryInfo summaryInfo)
        {
            // The list is created on construction, but its setter is public, so it may have been
            // set to null before this call.
            if (PreviewSummaries == null)
            {
                PreviewSummaries = new List<SyncPreviewSummaryInfo>();
            }

            PreviewSummaries.Add(summaryInfo);
        }
    }
}
