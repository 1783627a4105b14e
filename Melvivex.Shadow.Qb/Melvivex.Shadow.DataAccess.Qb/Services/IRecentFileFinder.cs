/*
 * Declares one call that lists recent files as strings.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public interface IRecentFileFinder
    {
        IEnumerable<string> FindRecentFiles();
    }
}
