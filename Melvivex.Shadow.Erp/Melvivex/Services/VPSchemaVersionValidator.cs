/*
 * Compares the schema version stored in the database with the current script version and reports
 * whether they match. Both values are logged at debug level.
 */
using System.Diagnostics.CodeAnalysis;
using log4net;
using Melvivex.Shadow.Core.Shadow.Managers;
using Melvivex.Shadow.Core.Shadow.Repository;
using Melvivex.Shadow.Core.Shadow.Services;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Services
{
    public class VPSchemaVersionValidator : IVPSchemaVersionValidator
    {
        private readonly ILog _log;
        private readonly IVPDatabaseService _databaseService;
        private readonly IERPSqlQueryProvider _queryProvider;

        public VPSchemaVersionValidator(IVPDatabaseService databaseService, IERPSqlQueryProvider queryProvider)
        {
            databaseService.RequireNotNull("databaseService");
            queryProvider.RequireNotNull("queryProvider");

            _databaseService = databaseService;
            _queryProvider = queryProvider;
            // The logger comes from log4net's static LogManager rather than from an injected
            // manager.
            _log = LogManager.GetLogger(GetType());
        }

        public bool IsVPSchemaVersionCurrent()
        {
            var currentSchemaVersion = _databaseService.GetCurrentSchemaVersion();

            var expectedSchemaVersion = _queryProvider.CurrentScriptVersion;
            _log.DebugFormat("Current schema version: {0}.  Current script version: {1}.",
                currentSchemaVersion, expectedSchemaVersion);

            // Any mismatch counts as not current, because there is no ordering check. A database
            // ahead of the scripts also returns false.
            return currentSchemaVersion == expectedSchemaVersion;
        }
    }
}
