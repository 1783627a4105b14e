/*
 * Sums three counters across a sequence of SyncFilterStats into a new object and skips null
 * entries. A null or empty sequence returns a new object with its default values.
 */
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Internal;
using Melvivex.Extensions;
using Melvivex.Shadow.Core.Shadow.DataContract;

namespace Melvivex.Shadow.Dynamics.Extensions
{
    public static class SyncFilterStatsExtensions
    {
        public static SyncFilterStats CondenseStats(this IEnumerable<SyncFilterStats> syncFilterStats)
        {
            var totalStats = new SyncFilterStats();

            if (syncFilterStats.IsNullOrEmpty())
            {
                return totalStats;
            }

            // ReSharper disable once AccessToModifiedClosure
            syncFilterStats.Where(x => x != null)
                           .ForEach(x =>
                                    {
                                        // The lambda adds into the captured totalStats in place.
                                        // For example, entries with TotalSelected 3 and 4 plus a
                                        // null entry give a TotalSelected of 7.
                                        totalStats.TotalSelectedWithMultipleEmails += x.TotalSelectedWithMultipleEmails;
                                        totalStats.TotalSelectedWithSingleEmail += x.TotalSelectedWithSingleEmail;
                                        totalStats.TotalSelected += x.TotalSelected;
                                    });
            return totalStats;
        }
    }
}
