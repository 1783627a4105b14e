/*
 * Builds NHibernate session factories with Fluent NHibernate. Both target the SQL Server 2008
 * dialect and load fluent and hbm mappings from this assembly. They differ only in connection
 * provider and connection string. The regular factory reads the static _gpSettingsContext, which
 * must be set before it is built.
 */
using FluentNHibernate.Cfg;
using FluentNHibernate.Cfg.Db;
using NHibernate;

namespace Melvivex.Shadow.Dynamics.Repositories
{
    /// <summary>
    /// The two session factories: one logs in through GP (Dexterity) with GPConnectionProvider,
    /// one through a plain SQL Server login. Both map this assembly's class maps.
    /// </summary>
    public static partial class NHibernateHelper
    {
        private static ISessionFactory InitializeGpConnectionSessionFactory(string systemSqlDsn, string dbName, string userId, string password)
        {
            // The value given to ConnectionString is whatever SerializeGpConnectionContext returns
            // for the four arguments. GPConnectionProvider receives that value in place of a
            // standard SQL Server connection string.
            return Fluently.Configure()
                .Database(MsSqlConfiguration.MsSql2008
                    .Provider<GPConnectionProvider>()
                    .ConnectionString(SerializeGpConnectionContext(systemSqlDsn, dbName, userId, password)))
                .Mappings(m =>
                {
                    m.FluentMappings.AddFromAssemblyOf<GPConnectionProvider>();
                    m.HbmMappings.AddFromAssemblyOf<GPConnectionProvider>();
                })
                .BuildSessionFactory();
        }

        private static ISessionFactory InitializeRegularSqlSessionFactory(string sqlServerName, string dbName, string userId, string password)
        {
            return Fluently.Configure()
                .Database(MsSqlConfiguration.MsSql2008
                    .Provider<SqlConnectionProvider>()
                    .ConnectionString(string.Format(SqlConnectionStringTemplate, sqlServerName, dbName, userId, password, _gpSettingsContext.SqlTimeoutInSeconds)))
                .Mappings(m =>
                {
                    m.FluentMappings.AddFromAssemblyOf<SqlConnectionProvider>();
                    m.HbmMappings.AddFromAssemblyOf<SqlConnectionProvider>();
                })
                .BuildSessionFactory();
        }
    }
}
