/*
 * Runs the base VP database checks and setup steps once per company database, through the
 * connection context. The checks merge the per-database results into one answer. The schema
 * version is the lowest one found, and each boolean check is true only when every database reports
 * true. The setup steps repeat the base action for each database.
 */
namespace Melvivex.Services
{
    using System.Collections.Generic;
    using System.Linq;
    using ContextData;
    using Extensions;
    using Shadow.Adapter.Shared.Logging;
    using Shadow.Adapter.Shared.Services;
    using Shadow.Core.Shadow.Repository;

    public class GpVpDatabaseService : SqlVPDatabaseService
    {
        private readonly IGPConnectionContextData _connectionContextData;

        public GpVpDatabaseService(
            IVPSqlRepository repository,
            IGPConnectionContextData connectionContextData,
            ISharedSqlQueryProvider sharedQuery,
            IERPSqlQueryProvider erpQuery,
            SharedTelemetryPublisher telemetryPublisher)
            : base(repository, sharedQuery, erpQuery, telemetryPublisher)
        {
            _connectionContextData = connectionContextData;
        }

        public override int GetCurrentSchemaVersion()
        {
            // Takes the minimum, so versions 5, 3 and 4 give 3. First throws when no company
            // yields a result.
            var results = ExecuteScalarForEachDatabase(base.GetCurrentSchemaVersion);
            var lowestSchemaVersion = results.First();
            results.ForEach(x => lowestSchemaVersion = x < lowestSchemaVersion ? x : lowestSchemaVersion);
            return lowestSchemaVersion;
        }

        public override bool IsVPSchemaInstalled()
        {
            // Combines the results with &, so true, false, true gives false: one database without
            // the schema makes the whole answer false. Aggregate throws on an empty result set.
            return
                ExecuteScalarForEachDatabase(base.IsVPSchemaInstalled).Aggregate((current, next) => current & next);
        }

        public override bool IsERPUserVPSchemaOwner()
        {
            return ExecuteScalarForEachDatabase(base.IsERPUserVPSchemaOwner)
                .Aggregate((current, next) => current & next);
        }

        public override bool IsVpRoleInstalled()
        {
            return
                ExecuteScalarForEachDatabase(base.IsVpRoleInstalled).Aggregate((current, next) => current & next);
        }

        public override void CreateDatabaseObjects()
        {
            // Each database's own schema version is read just before its objects are created. The
            // version passed to the base is therefore the one read from that same database, not
            // the combined minimum.
            ExecuteQueryForEachDatabase(() =>
                                            {
                                                var schemaVersion = base.GetCurrentSchemaVersion();
                                                base.CreateDatabaseObjects(schemaVersion);
                                            });
        }

        public override void CreateSchema()
        {
            ExecuteQueryForEachDatabase(base.CreateSchema);
        }

        public override void CreateRole()
        {
            ExecuteQueryForEachDatabase(base.CreateRole);
        }

        public override void GrantVPSchemaOwnership()
        {
            ExecuteQueryForEachDatabase(base.GrantVPSchemaOwnership);
        }

        private void ExecuteQueryForEachDatabase(System.Action toExecute)
        {
            _connectionContextData.PerformActionOnAllCompanies(toExecute);
        }

        private IEnumerable<T> ExecuteScalarForEachDatabase<T>(System.Func<T> toExecute)
        {
            return _connectionContextData.GetResultsForAllCompanies(toExecute);
        }
    }
}
