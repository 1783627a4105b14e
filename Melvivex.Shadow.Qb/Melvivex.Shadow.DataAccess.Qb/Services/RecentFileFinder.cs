/*
 * Reads the QuickBooks recent-file list from the current user's registry and returns the stored
 * paths. When the key is absent, the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class RecentFileFinder : IRecentFileFinder
    {
        const string QuickBooksRegPath = @"Software\Intuit\QuickBooksCommon\QBFinder";

        public IEnumerable<string> FindRecentFiles()
        {
            var recentFiles = new List<string>();

            var qbReqKey = Registry.CurrentUser.OpenSubKey(QuickBooksRegPath);
            if (qbReqKey != null)
            {
                // The unnamed default value is skipped, and names are sorted case-insensitively.
                // The output therefore follows value-name order, not path order.
                var listValues = qbReqKey.GetValueNames()
                                         .Where(s => !string.IsNullOrEmpty(s))
                                         .OrderBy(s => s, StringComparer.OrdinalIgnoreCase);
                for (var index = 0; index < listValues.Count(); index++)
                {
                    var valueName = listValues.ElementAt(index);
                    // Non-string values become null through the as cast and are dropped along with
                    // blank ones.
                    var path = qbReqKey.GetValue(valueName) as string;
                    if (!string.IsNullOrWhiteSpace(path))
                    {
                        recentFiles.Add(path);
                    }
                }
            }

            return recentFiles;
        }
    }
}
