/*
 * Opens NHibernate sessions on the SQL server named in a shared connection context, reading the
 * DSN, database names and logins from that context at every call through the private properties.
 * User sessions take either a database name or fully explicit details, and the admin session uses
 * the admin login on the company database. Before opening the admin session, a user session on the
 * system database looks up the admin login in SY01400. The answer is written back into the shared
 * context and passed into the admin session.
 */
namespace Melvivex.Shadow.Dynamics.Repositories
{
    using System.Data.SqlClient;
    using System.Diagnostics.CodeAnalysis;
    using ContextData;
    using RalveVio.Core.CodeContracts;
    using NHibernate;

    public class GPSessionFactory : IGPSessionFactory
    {
        private readonly IGPConnectionContextData _connectionContext;

        public GPSessionFactory(IGPConnectionContextData connectionContext)
        {
            connectionContext.RequireNotNull("connectionContext");

            _connectionContext = connectionContext;
        }

        /// <summary>
        /// These getters keep no copy, so a change to the context, such as a switch of company,
        /// shows up in the next session opened.
        /// </summary>
        private string SystemSqlDsn
        {
            get { return _connectionContext.SystemSqlDsn; }
        }

        private string SyncDbName
        {
            get { return _connectionContext.CompanyDbName; }
        }

        private string UserId
        {
            get { return _connectionContext.User; }
        }

        private string UserPassword
        {
            get { return _connectionContext.Password; }
        }

        private string AdminUser
        {
            get { return _connectionContext.AdminUser; }
        }

        private string AdminPassword
        {
            get { return _connectionContext.AdminPassword; }
        }

        private string SystemDbName
        {
            get { return _connectionContext.SystemDbName; }
        }

        public ISession MakeSession(string databaseName)
        {
            // Uses the regular user login and passes true as the last argument, whatever database
            // is named.
            var session = NHibernateHelper.OpenSession(SystemSqlDsn, databaseName, UserId, UserPassword, true);

            return session;
        }

        /// <summary>
        /// Refreshes IsAdminGpUser on the shared context before opening, so each admin session
        /// checks the role again.
        /// </summary>
        public ISession MakeAdminSession()
        {
            _connectionContext.IsAdminGpUser = IsAdminUserGpUser();
            var session = NHibernateHelper.OpenSession(SystemSqlDsn, SyncDbName, AdminUser, AdminPassword, _connectionContext.IsAdminGpUser);

            return session;
        }

        public ISession MakeSession(string systemSqlDsn, string companyDbName, string currentUser, string currentUserPassword)
        {
            var session = NHibernateHelper.OpenSession(systemSqlDsn, companyDbName, currentUser, currentUserPassword, true);

            return session;
        }

        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities")]
        private bool IsAdminUserGpUser()
        {
            // Table names cannot be parameters, so the name is escaped by doubling ']' and the
            // login is bound as a parameter.
            var commandString = string.Format(
                "SELECT TOP 1 USERID FROM [{0}]..SY01400 WHERE LOWER(RTRIM(USERID)) = @SysAdminLogin",
                (SystemDbName ?? string.Empty).Replace("]", "]]"));

            // The lookup runs under the regular user login on the system database, not the admin
            // login, and the session is disposed before the result is returned.
            using (var session = MakeSession(SystemDbName))
            {
                using (var sqlCommand = new SqlCommand())
                {
                    // The command borrows the session's own open connection, and the cast throws
                    // if that connection is not a SqlConnection.
                    sqlCommand.Connection = (SqlConnection)session.Connection;
                    sqlCommand.CommandText = commandString;
                    sqlCommand.Parameters.Add(new SqlParameter("@SysAdminLogin", AdminUser));

                    // A null result, meaning no row, gives false.
                    return !string.IsNullOrEmpty((string)sqlCommand.ExecuteScalar());
                }
            }
        }
    }
}
