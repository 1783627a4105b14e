/*
 * Loads SQL scripts embedded as manifest resources in the assembly that defines TThis and turns
 * them into executable batches. The constructor caches every resource name ending in .SQL.
 * CurrentScriptVersion and GetDatabaseScriptFileNames parse version and step numbers from the
 * names under ResourceFolder. CreateVPDatabaseObjects reads the chosen names, comments out WITH
 * ENCRYPTION and splits each script through SqlBatchSplitter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.ContextData;
using Melvivex.Shadow.Core.Shadow.Repository;

namespace Melvivex.Shadow.Adapter.Shared.SqlService
{
    public abstract class ERPSqlQueryProviderBase<TThis> : IERPSqlQueryProvider
    {
        private readonly IERPConnectionContextData _connectionContextData;
        private readonly ISqlBatchSplitter _sqlBatchSplitter;
        private readonly string[] _resourceNames;

        public abstract string ResourceFolder{ get; }

        public int CurrentScriptVersion
        {
            get
            {
                var offset = ResourceFolder.Length;

                // Takes the text after the folder prefix up to the first '.' or '_' as the version
                // and returns the largest, so a name of ResourceFolder + "3.1_Tables.sql" gives 3.
                // First throws if no name matches, and Convert.ToInt16 throws on a non-numeric
                // segment.
                return _resourceNames
                    .Where(x => x.StartsWith(ResourceFolder))
                    .Select(x => Convert.ToInt16(x.Substring(offset).Split("._".ToCharArray()).First()))
                    .OrderByDescending(x => x)
                    .First();
            }
        }

        public virtual List<string> GrantVPSchemaQueries => new List<string>
        {
            $"exec sp_addrolemember MELVIVEX, [{_connectionContextData.User?.Replace("]", "]]")}]"
        };

        protected ERPSqlQueryProviderBase(IERPConnectionContextData connectionContextData)
        {
            connectionContextData.RequireNotNull(nameof(connectionContextData));
            _connectionContextData = connectionContextData;
            _sqlBatchSplitter = new SqlBatchSplitter();
            _resourceNames = ResourceAssembly.GetManifestResourceNames()
                .Where(x => x.ToUpperInvariant().EndsWith(".SQL"))
                .ToArray();
        }

        public List<string> GetDatabaseScriptFileNames(int scriptVersion)
        {
            // The trailing dot keeps version 3 from matching names for version 31, and matching is
            // case-insensitive.
            var filterString = (ResourceFolder + scriptVersion + ".").ToLower();

            return _resourceNames
                .Where(x => x.ToLower().StartsWith(filterString))
                .Select(x => new Tuple<int, string>((int)Convert.ToInt16(x.Substring(filterString.Length).Split("_".ToCharArray()).First()), x))
                .OrderBy(x => x.Item1)
                .Select(x => x.Item2)
                .ToList();
        }

        public List<string> CreateVPDatabaseObjects(IEnumerable<string> selectedNames)
        {
            var sqlQueries = new List<string>();
            // A null selection yields an empty list; scripts are read in the given order and their
            // batches appended in sequence.
            var scripts = selectedNames ?? new List<string>();
            foreach (var script in scripts)
            {
                using (var reader = new StreamReader(ResourceAssembly.GetManifestResourceStream(script)))
                {
                    var sqlScript = reader.ReadToEnd();
                    RemoveEncryption(ref sqlScript);
                    sqlQueries.AddRange(_sqlBatchSplitter.SplitQueries(sqlScript));
                }
            }
            return sqlQueries;
        }

        public Assembly ResourceAssembly => Assembly.GetAssembly(typeof(TThis));

        private static void RemoveEncryption(ref string sqlScript)
        {
            // The prefix turns the clause into a line comment, so the objects are created without
            // it; the match is case-sensitive.
            sqlScript = sqlScript.Replace("WITH ENCRYPTION", "--WITH ENCRYPTION");
        }
    }
}
