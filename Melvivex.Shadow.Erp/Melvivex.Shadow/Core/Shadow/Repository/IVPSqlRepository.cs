/*
 * ExecuteQueries returns nothing; ExecuteScalar returns object, which callers must cast.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Core.Shadow.Repository
{
    public interface IVPSqlRepository
    {
        void ExecuteQueries(List<string> queries);

        object ExecuteScalar(string query);
    }
}
