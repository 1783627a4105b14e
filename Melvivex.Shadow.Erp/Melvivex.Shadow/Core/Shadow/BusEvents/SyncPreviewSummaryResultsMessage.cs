/*
 * Bus message collecting sync preview results keyed by type; it starts with an empty dictionary
 * that receivers fill or read.
 */
using System;
using System.Collections.Generic;
using Melvivex.Shadow.Core.Shadow.DataContract;

namespace Melvivex.Shadow.Core.Shadow.BusEvents
{
    public class SyncPreviewSummaryResultsMessage
    {
        public Dictionary<Type, SyncPreviewInfo> SyncPreviewResults { get; private set; }

        public SyncPreviewSummaryResultsMessage()
        {
            // The dictionary cannot be replaced after construction, but entries can still be added
            // or removed.
            this.SyncPreviewResults = new Dictionary<Type, SyncPreviewInfo>();
        }
    }
}
