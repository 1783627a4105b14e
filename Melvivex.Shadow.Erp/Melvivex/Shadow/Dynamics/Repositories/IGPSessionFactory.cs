/*
 * Opens NHibernate sessions by database name, as admin, or with explicit server, company database
 * and credentials.
 */
using NHibernate;

namespace Melvivex.Shadow.Dynamics.Repositories
{
    public interface IGPSessionFactory
    {
        ISession MakeSession(string databaseName);
        ISession MakeAdminSession();
        ISession MakeSession(string systemSqlDsn, string companyDbName, string currentUser, string currentUserPassword);
    }
}
