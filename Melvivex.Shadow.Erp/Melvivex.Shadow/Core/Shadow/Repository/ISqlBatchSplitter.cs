/*
 * Turns one SQL text into a list, the shape that ExecuteQueries accepts.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Core.Shadow.Repository
{
    public interface ISqlBatchSplitter
    {
        List<string> SplitQueries(string sql);
    }
}
