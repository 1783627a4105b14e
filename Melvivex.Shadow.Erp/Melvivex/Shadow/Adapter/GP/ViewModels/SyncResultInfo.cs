/*
 * Holds the counts and links for one sync result line and exposes them to telemetry as a dynamic
 * property bag.
 */
using System.Dynamic;
using Melvivex.Shadow.Dynamics.Repositories;
using RalveVio.Telemetry;

namespace Melvivex.Shadow.Adapter.GP.ViewModels
{
    public class SyncResultInfo : ITelemeterizable
    {
        public string Direction { get; set; }
        public string SyncType { get; set; }
        public int Total { get; set; }
        public int Success { get; set; }
        public int Failed { get; set; }

        /// <summary>
        /// True only when SyncType is exactly equal, by ordinal comparison, to the display string
        /// the shared dictionary gives for the InvoicesFromVendors key.
        /// </summary>
        public bool IsInboundPayable { get { return SyncType == SyncEntityTypeToDisplayStringDictionary.Instance["InvoicesFromVendors"]; }}
        /// <summary>
        /// These flags are computed on each read, so they follow later changes to Success, Failed
        /// or SyncType.
        /// </summary>
        public bool HasSuccessRecords { get { return Success > 0; } }
        public bool HasFailedRecords { get { return Failed > 0; } }

        public string PayloadLink { get; set; }
        public string ProcessedFileLink { get; set; }

        public ExpandoObject TelemetryInformation
        {
            get
            {
                // A new bag is built on every read; Direction is reported under the key
                // FromDirection, and the two link properties are left out.
                dynamic info = new ExpandoObject();

                info.HasSuccessRecords = HasSuccessRecords;
                info.HasFailedRecords = HasFailedRecords;
                info.IsInboundPayable = IsInboundPayable;
                info.SyncType = SyncType;
                info.FromDirection = Direction;
                info.Total = Total;
                info.Success = Success;
                info.Failed = Failed;

                return info;
            }
        }
    }
}
