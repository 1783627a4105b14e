using System.Collections.Generic;
using Melvivex.Shadow.Adapter.Shared.ViewModels;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Dynamics.Extensions
{
    public static class SyncPreviewSummaryInfoExtensions
    {
        /// <summary>
        /// Given a dictionary that contains all summary info type,a IsSuccess true/false, NoOfRecords and total amount, this method 
        /// updates the dictionary by adding new summary for new ErpDomain objects and aggregate summary info for ErpDomain objects
        /// that exists there.
        /// </summary>
        /// <param name="summaryInfo">The dictionary</param>
        /// <param name="currentSummaryInfoByType"></param>
        public static void AddSummaryInfoToDictionary(this IEnumerable<SyncPreviewSummaryInfo> summaryInfo,
            Dictionary<System.Type, SyncPreviewSummaryInfo> currentSummaryInfoByType)
        {
            summaryInfo.RequireNotNull(nameof(summaryInfo));
            currentSummaryInfoByType.RequireNotNull(nameof(currentSummaryInfoByType));

            // A new type stores the incoming object itself, so later merges change that instance
            // in place.
            foreach (SyncPreviewSummaryInfo baseDomainToPreview in summaryInfo)
            {
                SyncPreviewSummaryInfo currentSummaryInfoForBaseDomain;
                currentSummaryInfoByType.TryGetValue(baseDomainToPreview.SyncType, out currentSummaryInfoForBaseDomain);
                // TryGetValue leaves the out value null when the type is absent, which is what
                // selects the add branch.
                if (currentSummaryInfoForBaseDomain == null)
                {
                    currentSummaryInfoByType.Add(baseDomainToPreview.SyncType, baseDomainToPreview);
                }
                else
                {
                    // Counts and totals add, e.g. 2 records of 10.00 plus 3 of 5.50 gives 5
                    // records of 15.50.
                    currentSummaryInfoForBaseDomain.NoOfRecords += baseDomainToPreview.NoOfRecords;
                    currentSummaryInfoForBaseDomain.Total += baseDomainToPreview.Total;
                    // One failed preview for a type marks the combined entry failed for good.
                    currentSummaryInfoForBaseDomain.IsSuccess = currentSummaryInfoForBaseDomain.IsSuccess &&
                                                                baseDomainToPreview.IsSuccess;
                }
            }
        }
    }
}
