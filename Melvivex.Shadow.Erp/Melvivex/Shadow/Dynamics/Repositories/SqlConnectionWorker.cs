/*
 * Produces SQL connections to a company database, either through a Dexterity GPConnection that
 * checks a GP user's credentials or through a direct SQL login. GetAdminSqlConnection picks the
 * path from the context data's IsAdminGpUser flag, publishes telemetry on any failure and
 * rethrows. The GP path turns its failures into a DynamicsGPException with a numeric code and
 * disposes the connection before the exception leaves.
 */
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Dexterity;
using Melvivex.ContextData;
using Melvivex.Logging;
using Melvivex.Shadow.Dynamics.Utilities;

namespace Melvivex.Shadow.Dynamics.Repositories
{
    public class SqlConnectionWorker : ISqlConnectionWorker
    {
        /// <summary>
        /// Application name and key passed to GPConnection.Init; Init must return 0 before any
        /// connect attempt is made.
        /// </summary>
        private const string _key1 = "YOUR_GP_CONNECTION_APP_NAME";
        private const string _key2 = "YOUR_GP_CONNECTION_APP_KEY";
        private readonly IGPConnectionContextData _connectionContextData;
        private readonly GpTelemetryPublisher _telemetryPublisher;

        public SqlConnectionWorker(IGPConnectionContextData connectionContextData, GpTelemetryPublisher telemetryPublisher)
        {
            _connectionContextData = connectionContextData;
            _telemetryPublisher = telemetryPublisher;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        public static SqlConnection GetGpSqlConnection(string systemSqlDsn, string currentUser, string userPassword, string connectionString)
        {
            var sqlConnection = new SqlConnection();
            // Set before each throw so the finally block disposes the connection on those
            // failures.
            bool unsuccessfulConnection = false;
            try
            {

                var gp = new GPConnection();

                if (gp.Init(_key1, _key2) == 0)
                {
                    sqlConnection.ConnectionString = connectionString;
                    gp.Connect(sqlConnection, systemSqlDsn, currentUser, userPassword);
                    // Checked before the generic test below, so this return code gets its own
                    // codes, 1 or 5, rather than 2.
                    if (gp.ReturnCode == 131074)
                    {
                        unsuccessfulConnection = true;
                        if(new GPSettingsContext().IsUserVerifiedToBeInMelvivexRole)
                        {
                            throw new  DynamicsGPException("Wrong System DB name", 5);
                        } 
                        throw new DynamicsGPException("Username password combination is not valid", 1);
                    }

                    if (gp.ReturnCode != 1)
                    {
                        unsuccessfulConnection = true;
                        throw new DynamicsGPException("Other error happened.", 2);
                    }
                }
                else
                {
                    unsuccessfulConnection = true;
                    throw new DynamicsGPException("The key pair doesn't work.", 3);
                }
            }
            catch (SqlException e)
            {
                unsuccessfulConnection = true;
                // A SqlException of severity class 14 becomes code 6 for the sa login and code 1
                // for any other user. Every other SqlException is rethrown unchanged after the
                // connection is disposed.
                if (e.Class == 14)
                {
                    if(currentUser == "sa")
                    {
                        throw new DynamicsGPException(e.Message, 6);
                    }
                    throw new DynamicsGPException(e.Message, 1);
                }
                throw;
            }
            finally
            {
                if (unsuccessfulConnection)
                {
                    sqlConnection.Dispose();
                }
            }

            return sqlConnection;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        private SqlConnection GetAdminPureSqlConnection()
        {
            var sqlConnection = new SqlConnection(string.Format("data source={0};initial catalog={1};UID={2};Password={3};",
                SystemDsnHelper.GetSqlServerNameBySystemDsn(_connectionContextData.SystemSqlDsn), _connectionContextData.CompanyDbName,
                _connectionContextData.AdminUser, _connectionContextData.AdminPassword));
            sqlConnection.Open();
            return sqlConnection;
        }

        public SqlConnection GetAdminSqlConnection()
        {
            try
            {
                if (_connectionContextData.IsAdminGpUser)
                {
                    // The connection string carries only the database name, with no timeout,
                    // unlike the NHibernate GP template.
                    return GetGpSqlConnection(_connectionContextData.SystemSqlDsn,
                        _connectionContextData.AdminUser, _connectionContextData.AdminPassword,
                        string.Format("DATABASE={0}", _connectionContextData.CompanyDbName));
                }
                return GetAdminPureSqlConnection();
            }
            catch (System.Exception realException)
            {
                // Records whether the admin is a GP user, then a bare throw rethrows the exception
                // with its original stack trace.
                _telemetryPublisher.PublishErrorTelemetry("GetAdminSqlConnectionException", realException, string.Format("Is User Admin: {0}", _connectionContextData.IsAdminGpUser));
                throw;
            }
        }
    }
}
