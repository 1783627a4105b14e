/*
 * Supplies schema and role SQL: the lists fit IVPSqlRepository.ExecuteQueries, and the single
 * strings fit ExecuteScalar.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Core.Shadow.Repository
{
    public interface ISharedSqlQueryProvider
    {
        List<string> CreateVPSchemaQueries { get; }
        List<string> CreateVPRoleQueries { get; }

        string ValidateSchemaOwnershipQuery { get; }

        string MelvivexSchemaExistQuery { get; }

        string MelvivexRoleExistQuery { get; }

        /// <summary>
        /// Unlike the properties, takes a version argument, so its text can vary with the version
        /// passed.
        /// </summary>
        string InsertSchemaHistory(int version);

        string CurrentSchemaVersionQuery { get; }
    }
}
