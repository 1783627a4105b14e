/*
 * Merges sync results from several companies into one result per SyncType. Counts are summed,
 * error and data flags are ORed, and each link keeps the first non-empty value seen. A null input
 * returns null, and null elements are skipped. The first result of each type is stored through
 * DeepClone, and later results of that type are merged into the stored entry by Add.
 */
using System.Collections.Generic;
using System.Linq;
using FluentNHibernate.Utils;
using Melvivex.Shadow.Dynamics.Domain;

namespace Melvivex.Shadow.Dynamics.Extensions
{
    public static class GpSyncResultExtensions
    {
        public static IEnumerable<GPSyncResult> AggregateCrossCompanySyncResults(this IEnumerable<GPSyncResult> rawResults)
        {
            if (rawResults == null) return null;

            var nonNullResults = rawResults.Where(x => x != null);

            var resultsBySyncType = new Dictionary<string, GPSyncResult>();
            foreach (var gpSyncResult in nonNullResults)
            {
                if (!resultsBySyncType.ContainsKey(gpSyncResult.SyncType))
                {
                    resultsBySyncType.Add(gpSyncResult.SyncType, gpSyncResult.DeepClone());
                }
                else
                {
                    Add(resultsBySyncType[gpSyncResult.SyncType], gpSyncResult);
                }
            }
            // Output follows dictionary enumeration order, one entry per distinct SyncType.
            return resultsBySyncType.Select(x => x.Value);
        }

        private static void Add(this GPSyncResult main, GPSyncResult addition)
        {
            // For example, totals of 10 and 5 give 15; Success and Failed add the same way.
            main.Total += addition.Total;
            main.Success += addition.Success;
            main.Failed += addition.Failed;
            main.HasPayloadError = main.HasPayloadError || addition.HasPayloadError;
            main.HasProcessError = main.HasProcessError || addition.HasProcessError;
            main.HasData = main.HasData || addition.HasData;

            // If main has no link and the addition has "b", main takes "b"; a later "c" is then
            // ignored because main is no longer empty.
            if (string.IsNullOrEmpty(main.PayloadLink))
            {
                main.PayloadLink = addition.PayloadLink;
            }
            if (string.IsNullOrEmpty(main.ProcessedFileLink))
            {
                main.ProcessedFileLink = addition.ProcessedFileLink;
            }
        }
    }
}
