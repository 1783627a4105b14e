/*
 * Each step is a separate virtual call: schema, role, versioned objects and grant. A repository
 * runs SQL taken from two query providers. Checks report whether the schema and role exist,
 * whether the ERP user owns the schema, and the installed schema version. Versioned objects are
 * applied one version at a time, from the stored version up to the script version; each version is
 * recorded in the schema history, and one telemetry message summarizes the run.
 */
using System;
using System.Collections.Generic;
using Melvivex.Extensions;
using Melvivex.Shadow.Adapter.Shared.Logging;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.Services;
using Melvivex.Shadow.Core.Shadow.Managers;
using Melvivex.Shadow.Core.Shadow.Repository;

namespace Melvivex.Shadow.Adapter.Shared.Services
{
    /// <summary>
    /// Installs the MELVIVEX schema, role and versioned objects, and reports the state of that
    /// installation.
    /// </summary>
    public class SqlVPDatabaseService : IVPDatabaseService, IVPDbDetector, IVPSchemaOwnerValidator
    {
        private readonly log4net.ILog _log;
        private readonly IVPSqlRepository _repository;
        private readonly ISharedSqlQueryProvider _sharedQuery;
        private readonly IERPSqlQueryProvider _erpQuery;
        private readonly SharedTelemetryPublisher _telemetryPublisher;

        /// <summary>
        /// All four dependencies are required; the logger comes straight from log4net.
        /// </summary>
        public SqlVPDatabaseService(IVPSqlRepository repository, ISharedSqlQueryProvider sharedQuery, IERPSqlQueryProvider erpQuery, SharedTelemetryPublisher telemetryPublisher)
        {
            repository.RequireNotNull("repository");
            sharedQuery.RequireNotNull("sharedQuery");
            erpQuery.RequireNotNull("erpQuery");
            telemetryPublisher.RequireNotNull("telemetryPublisher");
            _repository = repository;
            _sharedQuery = sharedQuery;
            _erpQuery = erpQuery;
            _telemetryPublisher = telemetryPublisher;
            _log = log4net.LogManager.GetLogger(GetType());
        }

        public virtual void CreateSchema()
        {
            _repository.ExecuteQueries(_sharedQuery.CreateVPSchemaQueries);
        }

        public virtual void CreateRole()
        {
            _repository.ExecuteQueries(_sharedQuery.CreateVPRoleQueries);
        }

        public virtual void CreateDatabaseObjects()
        {
            CreateDatabaseObjects(GetCurrentSchemaVersion());
        }

        /// <summary>
        /// Takes the installed version as an argument instead of querying it.
        /// </summary>
        protected void CreateDatabaseObjects(int currentSchemaVersion)
        {
            var goalSchemaVersion = _erpQuery.CurrentScriptVersion;
            _log.Info($"Current schema version: {currentSchemaVersion}\nGoal schema version: {goalSchemaVersion}");
            // Nothing runs, and no telemetry is sent, when the database is already at or past the
            // script version.
            if (currentSchemaVersion >= goalSchemaVersion) return;

            var createDbResultsMessage = new Logging.TelemetryMessageBodies.CreateDatabaseObjectsResultsMessageBody()
            {
                InitialSchemaVersion = currentSchemaVersion,
                FinalSchemaVersion = goalSchemaVersion,
                UpdateFileNames = new List<string>()
            };

            // Example: installed 3 and goal 5 run version 4's scripts and record 4, then run
            // version 5's scripts and record 5. A version's history row is inserted only after its
            // scripts ran, so an exception stops the loop with the history at the last finished
            // version.
            while (currentSchemaVersion < goalSchemaVersion)
            {
                currentSchemaVersion++;

                // File names for every version are collected into the telemetry body as each
                // version is applied.
                var updateFileNames = _erpQuery.GetDatabaseScriptFileNames(currentSchemaVersion);
                createDbResultsMessage.UpdateFileNames.AddRange(updateFileNames);

                var vpQueries = _erpQuery.CreateVPDatabaseObjects(updateFileNames);
                _repository.ExecuteQueries(vpQueries);

                vpQueries = new List<string>
                {
                    _sharedQuery.InsertSchemaHistory(currentSchemaVersion)
                };

                _log.InfoFormat("Executing schema scripts. Version: {0}", currentSchemaVersion);
                _repository.ExecuteQueries(vpQueries);
            }

            // Published only after all versions succeed; an exception in the loop skips it.
            _telemetryPublisher.PublishSingleValueTelemetryMessage("CreateDatabaseObjectsResults", createDbResultsMessage);
        }

        public virtual void GrantVPSchemaOwnership()
        {
            _repository.ExecuteQueries(_erpQuery.GrantVPSchemaQueries);
        }

        public virtual int GetCurrentSchemaVersion()
        {
            // The scalar is unboxed straight to int, so the query must return an integer. It
            // yields 0 when no history exists.
            return (int)_repository.ExecuteScalar(_sharedQuery.CurrentSchemaVersionQuery);
        }

        public virtual bool IsERPUserVPSchemaOwner()
        {
            // Only a result of "1" counts as ownership; 0 and -1 do not.
            return _repository.ExecuteScalar(_sharedQuery.ValidateSchemaOwnershipQuery).ToString() == "1";
        }

        public virtual bool IsVPSchemaInstalled()
        {
            var result = _repository.ExecuteScalar(_sharedQuery.MelvivexSchemaExistQuery).ToString();
            _log.InfoFormat("Result from checking if the db schema exists: {0}", result);
            // The role check runs only once the schema is found, so both must exist for the schema
            // to count as installed.
            if (result == "0") return false;

            return _repository.ExecuteScalar(_sharedQuery.MelvivexRoleExistQuery).ToString() != "0";
        }

        public virtual bool IsVpRoleInstalled()
        {
            var result = _repository.ExecuteScalar(_sharedQuery.MelvivexRoleExistQuery).ToString();
            _log.InfoFormat("Result from checking if the db role exists: {0}", result);
            // Any count other than zero means the role exists.
            return result != "0";
        }
    }
}
