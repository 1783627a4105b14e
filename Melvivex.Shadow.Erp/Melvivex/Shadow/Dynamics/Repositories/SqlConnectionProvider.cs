/*
 * Opens a plain SQL connection for NHibernate from the configured connection string. A SQL failure
 * is logged, the user is alerted, and null is returned in place of a connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using Melvivex.Shadow.Core.Services;
using Melvivex.Shadow.Adapter.DynamicsGP.Properties;
using log4net;
using NHibernate.Connection;

namespace Melvivex.Shadow.Dynamics.Repositories
{
    public class SqlConnectionProvider : DriverConnectionProvider
    {
        private readonly ILog _log;

        public SqlConnectionProvider()
        {
            _log = LogManager.GetLogger(GetType());
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        public override System.Data.Common.DbConnection GetConnection()
        {
            bool success = true;
            string errorMessage;
            // Declared before the try so the catch can dispose a connection that was built but
            // failed to open.
            SqlConnection connection = null;

            try
            {
                connection = new SqlConnection(ConnectionString);
                
                connection.Open();

                // On success the open connection goes to the caller undisposed, which is the case
                // the suppressed warning above covers.
                return connection;
            }
            catch (SqlException ex)
            {
                // Only SqlException lands here; an ArgumentException from a malformed connection
                // string, for example, leaves the method uncaught.
                _log.Error(ex);
                // An empty server is treated as an unreachable server, and any other failure as a
                // login failure.
                errorMessage = String.IsNullOrEmpty(ex.Server)
                                      ? Resources.TestDatabaseConnectionWrongDsn
                                      : Resources.TestDatabaseConnectionWrongIdPassword;
                
                success = false;

                if (connection != null)
                {
                    connection.Dispose();
                }
            }

            if (!success)
            {
                NotificationManager.Alert(errorMessage, "OK");
            }

            return null;
        }
    }
}
