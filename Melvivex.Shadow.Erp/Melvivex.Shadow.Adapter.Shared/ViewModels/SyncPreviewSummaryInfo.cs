/*
 * Holds one row of a sync preview summary: record count, monetary total, enabled flag and sync
 * type, filled from a SyncPreviewInfo or set property by property. The display strings for count
 * and total show a not-available resource until IsUpdated is true, and the IsUpdated setter is
 * what tells bindings to refresh them. Enabled, Note, SyncType and SyncTypeString notify on
 * change, while the other values are plain properties. TelemetryInformation packs the row's values
 * into an ExpandoObject.
 */
using System;
using System.Dynamic;
using System.Globalization;
using GalaSoft.MvvmLight;
using Melvivex.Shadow.Adapter.Shared.Properties;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.DataContract;
using RalveVio.Telemetry;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels
{
    public class SyncPreviewSummaryInfo : ObservableObject, ITelemeterizable
    {
        private bool _enabled;
        private string _syncTypeString;
        private string _note;
        private Type _syncType;
        private bool _isUpdated;

        public SyncPreviewSummaryInfo()
        {
        }

        public SyncPreviewSummaryInfo(Type syncType, SyncPreviewInfo info)
        {
            // info is checked with RequireNotNull before any of its members are read.
            info.RequireNotNull("info");

            this.IsSuccess = info.IsSuccess;
            this.NoOfRecords = info.NoOfRecords;
            this.IsMonetary = info.IsMonetary;
            this.Total = info.Total;

            // The source marks rows as disabled, so its flag is inverted. Setting the field
            // directly raises no notification while the object is being constructed.
            _enabled = !info.IsDisabled;

            _syncType = syncType;
        }

        public Type SyncType
        {
            get
            {
                return _syncType;
            }
            set
            {
                if (_syncType == value)
                {
                    return;
                }

                _syncType = value;
                RaisePropertyChanged(() => SyncType);
            }
        }

        public string SyncTypeString
        {
            get
            {
                return _syncTypeString;
            }
            set
            {
                if (_syncTypeString == value)
                {
                    return;
                }

                _syncTypeString = value;
                RaisePropertyChanged(() => SyncTypeString);
            }
        }

        public string Note
        {
            get
            {
                return _note;
            }
            set
            {
                if (_note == value)
                {
                    return;
                }

                _note = value;
                RaisePropertyChanged(() => Note);
            }
        }

        public string FromDirection { get; set; }
        public int NoOfRecords { get; set; }
        public string NoOfRecordsString
        {
            get
            {
                // The count is formatted with the invariant culture, so 1500 always shows as
                // "1500" with no group separator.
                return IsUpdated
                    ? NoOfRecords.ToString(CultureInfo.InvariantCulture)
                    : Resources.PreviewValueNotAvailable;
            }
        }

        public decimal Total { get; set; }
        public string TotalAsString
        {
            get
            {
                // Uses the current culture's currency format, so a Total of 12.5 appears as a
                // currency string for the user's locale.
                var m = IsUpdated ? string.Format("{0:C}", Total) : Resources.PreviewValueNotAvailable;
                // Non-monetary rows always show "--", even before IsUpdated is set. Monetary rows
                // show the resource text until IsUpdated is true.
                return IsMonetary ? m : "--";
            }
        }

        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                if (_enabled == value)
                {
                    return;
                }

                _enabled = value;
                RaisePropertyChanged(() => Enabled);
            }
        }

        public bool IsMonetary { get; set; }

        public bool IsUpdated
        {
            get
            {
                return _isUpdated;
            }
            // There is no equality check, so every assignment refreshes both display strings.
            // Setting NoOfRecords or Total raises nothing, so assign them before setting
            // IsUpdated.
            set
            {
                _isUpdated = value;
                RaisePropertyChanged(() => TotalAsString);
                RaisePropertyChanged(() => NoOfRecordsString);
            }
        }

        public bool IsSuccess { get; set; }
        public bool IsImportRow { get; set; }

        public ExpandoObject TelemetryInformation
        {
            get
            {
                dynamic exObj = new ExpandoObject();

                exObj.Successful = IsSuccess;
                exObj.NumRecords = NoOfRecords;
                exObj.IsMonetary = IsMonetary;
                exObj.Total = Total;
                exObj.IsImportRow = IsImportRow;
                
                exObj.FromDirection = FromDirection;
                // SyncType is null after the parameterless constructor, so the telemetry value is
                // then null.
                exObj.SyncType = SyncType?.Name;

                return exObj;
            }
        }
    }
}
