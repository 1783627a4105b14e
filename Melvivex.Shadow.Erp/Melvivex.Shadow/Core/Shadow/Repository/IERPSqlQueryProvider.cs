/*
 * Supplies SQL as string lists that match IVPSqlRepository.ExecuteQueries, a current script
 * version, and script file names for a given version.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Core.Shadow.Repository
{
    public interface IERPSqlQueryProvider
    {
        List<string> CreateVPDatabaseObjects(IEnumerable<string> selectedNames);

        int CurrentScriptVersion { get; }

        List<string> GrantVPSchemaQueries { get; }

        List<string> GetDatabaseScriptFileNames(int scriptVersion);
    }
}
