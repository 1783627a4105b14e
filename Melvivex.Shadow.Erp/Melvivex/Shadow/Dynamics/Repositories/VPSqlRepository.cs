/*
 * Runs raw SQL text against the accounting database in two ways. A list of statements goes through
 * an admin connection from the connection worker, and a single scalar query goes through an
 * NHibernate session opened with the user login and company database from the shared connection
 * context. A failing statement in the list is logged with its full text, published as telemetry in
 * a one-line form, and rethrown.
 */
namespace Melvivex.Shadow.Dynamics.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using ContextData;
    using RalveVio.Core.CodeContracts;
    using Core.Shadow.Repository;
    using Extensions;
    using Melvivex.Logging;
    using log4net;
    using NHibernate;
    using NHibernate.Cfg;

    public class VPSqlRepository : IVPSqlRepository
    {
        /// <summary>
        /// Read on every ExecuteScalar call, so the scalar query runs against whichever company the
        /// shared context holds at that moment.
        /// </summary>
        private readonly IGPConnectionContextData _connectionContextData;
        private readonly GpTelemetryPublisher _telemetryPublisher;
        private readonly ISqlConnectionWorker _connectionWorker;
        private readonly ILog _log;

        public VPSqlRepository(
            IGPConnectionContextData connectionContextData, 
            GpTelemetryPublisher telemetryPublisher,
            ISqlConnectionWorker connectionWorker)
        {
            connectionContextData.RequireNotNull("connectionContextData");

            _connectionContextData = connectionContextData;
            _telemetryPublisher = telemetryPublisher;
            _connectionWorker = connectionWorker;

            _log = LogManager.GetLogger(GetType());
        }

        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities")]
        public void ExecuteQueries(List<string> queries)
        {
            queries.RequireNotNull("queries");
            
            // One admin connection and one command serve every query in list order, and the using
            // blocks dispose both even when a failure is rethrown. An empty list still obtains the
            // connection and runs nothing.
            using (var adminConnection = _connectionWorker.GetAdminSqlConnection())
            {
                using (var sqlCommand = new SqlCommand())
                {
                    sqlCommand.Connection = adminConnection;
                    foreach (var query in queries)
                    {
                        try
                        {
                            sqlCommand.CommandText = query;
                            sqlCommand.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            _log.ErrorFormat("Query Failed. \n{0}\n{1}", query, ex);
                            // The query is squashed to one line so the telemetry text is compact.
                            _telemetryPublisher.PublishErrorTelemetry("ExecuteDatabaseObjectUpdateQueriesException", ex, "Query: " + SquashSprocQuery(query));
                            // The first failing query ends the loop: later queries never run, and
                            // queries that already ran are not undone by this method.
                            throw;
                        }
                    }
                }
            }
        }

        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities")]
        public object ExecuteScalar(string query)
        {
            using (var session = NHibernateHelper.OpenSession(_connectionContextData.SystemSqlDsn,
                                                               _connectionContextData.CompanyDbName,
                                                               _connectionContextData.User,
                                                               _connectionContextData.Password,
                                                               true))
            {
                using (var sqlCommand = new SqlCommand())
                {
                    sqlCommand.Connection = (SqlConnection) session.Connection;
                    sqlCommand.CommandText = query;
                    
                    // Returns the first column of the first row, null when there are no rows, and
                    // DBNull for a SQL NULL.
                    var result = sqlCommand.ExecuteScalar();
                    
                    return result;
                }
            }
        }

        /// <summary>
        /// Joins lines with single spaces after trimming, for example "SELECT a\n  FROM b" becomes
        /// "SELECT a FROM b".
        /// </summary>
        private static string SquashSprocQuery(string query) {
            if (query == null) {
                return null;
            }

            // Splitting only on '\n' still handles CRLF text because Trim removes the trailing
            // '\r'. A blank line leaves an empty entry, so "A\n\nB" becomes "A  B" with two
            // spaces.
            var queryLines = query.Split('\n');
            var trimmedLines = queryLines.Select(x => x.Trim());

            return string.Join(" ", trimmedLines.ToArray());
        }
    }
}
