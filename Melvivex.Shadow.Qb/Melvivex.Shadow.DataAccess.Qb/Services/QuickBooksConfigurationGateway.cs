/*
 * Reads QuickBooks data from the current user's registry through the IRegistry abstraction.
 * ValidateInstallation reports whether the product key exists, and FindRecentFiles lists the
 * string values held under the finder key.
 */
using System.Collections.Generic;
using System.Linq;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class QuickBooksConfigurationGateway : IQuickBooksConfigurationGateway
    {
        private const string QuickBooksRegPath = @"Software\Intuit\QuickBooksCommon\QBFinder";

        private readonly IRegistry _registry;

        public QuickBooksConfigurationGateway(IRegistry registry)
        {
            _registry = registry;
        }

        public bool ValidateInstallation()
        {
            var quickBooksHKCUProduct = _registry.CurrentUser.OpenSubKey(@"Software\Intuit\QuickBooks");

            var retVal = quickBooksHKCUProduct != null;
            if (quickBooksHKCUProduct != null)
            {
                // The key is closed as soon as its existence is known; only the result of the null
                // check is kept.
                quickBooksHKCUProduct.Close();
            }

            return retVal;
        }

        public IEnumerable<string> FindRecentFiles()
        {
            var recentFiles = new List<string>();
            
            var qbKey = _registry.CurrentUser.OpenSubKey(QuickBooksRegPath);

            if (qbKey != null)
            {
                // Empty value names are dropped, and the rest are sorted ignoring case, so files
                // come back in a stable order by value name.
                var valueNames =
                    qbKey.GetValueNames().Where(s => !string.IsNullOrEmpty(s)).OrderBy(
                        s => s, System.StringComparer.OrdinalIgnoreCase);

                for (var fileNumber = 0; fileNumber < valueNames.Count(); fileNumber++)
                {
                    var name = valueNames.ElementAt(fileNumber);
                    // The as cast turns a non-string value into null, so such values are skipped
                    // along with blank strings.
                    var path = qbKey.GetValue(name) as string;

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
