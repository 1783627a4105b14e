/*
 * Splits a SQL script into batches at lines that hold only a GO separator.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Melvivex.Shadow.Core.Shadow.Repository;

namespace Melvivex.Shadow.Adapter.Shared.SqlService
{
    public class SqlBatchSplitter : ISqlBatchSplitter
    {
        /// <summary>
        /// A separator line is GO alone, in any letter case, optionally followed by a -- comment;
        /// GO inside other text does not split. Example: "A\ngo -- x\nB" gives "A" and "B". Blank
        /// pieces are dropped. Trim strips only spaces, CR and LF, so tabs at the ends of a piece
        /// remain.
        /// </summary>
        public List<string> SplitQueries(string sql)
        {
            // Split by "GO" statements
            var statements = Regex.Split(
                                        sql,
                                        @"^\s*GO\s*($|\-\-.*$)",
                                        RegexOptions.Multiline |
                                        RegexOptions.IgnorePatternWhitespace |
                                        RegexOptions.IgnoreCase);

            // Remove empties, trim, and return
            return statements.Where(
                                    x => !string.IsNullOrWhiteSpace(x))
                             .Select(x => x.Trim(' ', '\r', '\n'))
                             .ToList();
        }
    }
}
