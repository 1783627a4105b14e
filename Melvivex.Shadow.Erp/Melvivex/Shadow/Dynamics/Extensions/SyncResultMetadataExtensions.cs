using System;
using System.Collections.Generic;
using System.Linq;
using Melvivex.Extensions;
using Melvivex.Shadow.Dynamics.Domain;

namespace Melvivex.Shadow.Dynamics.Extensions
{
    /// <summary>
    /// Extension methods for the <see cref="SyncResultMetadata"/>
    /// </summary>
    public static class SyncResultMetadataExtensions
    {
        /// <summary>
        /// Gets the most recent date from any results in the collection, or DateTime.MinValue if the collection is null or empty
        /// </summary>
        /// <param name="resultsMetadata"></param>
        /// <returns></returns>
        public static DateTime GetMostRecentSyncTime(this IEnumerable<SyncResultMetadata> resultsMetadata)
        {
            // Default to the most recent from the first
            var mostRecentDate = resultsMetadata?.FirstOrDefault()?.SyncBegin ?? DateTime.MinValue;

            // If resultsMetadata is null, this will skip the foreach.  If it isn't null but the collection is, it will also skip.
            resultsMetadata?.ForEach(x => mostRecentDate = x.SyncBegin > mostRecentDate ? x.SyncBegin : mostRecentDate);

            // DateTime.MinValue when the input is null or empty; otherwise the latest SyncBegin,
            // whatever the order.
            return mostRecentDate;
        }
    }
}
