/*
 * Opens NHibernate sessions against a company database, using one of two factory caches depending
 * on whether the caller is a GP user or a plain SQL login. OpenSession routes to a factory getter.
 * That getter first compares the request with the last credentials it served. On a mismatch, it
 * looks the four values up in a dictionary keyed by SessionFactoryKey and builds a factory only on
 * the first request for that combination. Each path keeps its own last-factory fields and
 * dictionary in static state shared by every caller. SerializeGpConnectionContext turns GP
 * credentials and a database connection string into XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using FluentNHibernate.Cfg;
using FluentNHibernate.Cfg.Db;
using NHibernate;
using NHibernate.Cfg;
using Melvivex.Shadow.Dynamics.Utilities;

namespace Melvivex.Shadow.Dynamics.Repositories
{
    public static partial class NHibernateHelper
    {
        /// <summary>
        /// Placeholder {0} takes the database name and {1} the timeout in seconds; for database TWO
        /// and 30 seconds the result is "DATABASE=TWO; Connect Timeout=30".
        /// </summary>
        private const string GpConnectionStringTemplate = "DATABASE={0}; Connect Timeout={1}";
        /// <summary>
        /// Placeholders run in order: server, catalog, user, password, timeout in seconds.
        /// </summary>
        private const string SqlConnectionStringTemplate = "data source={0};initial catalog={1};UID={2};Password={3}; Connect Timeout={4}";

        /// <summary>
        /// Last factory handed out by each path, reused while the matching _sql or _gp fields below
        /// still equal the next request.
        /// </summary>
        private static ISessionFactory _regularSqlSessionFactory;
        private static ISessionFactory _gpConnectionSessionFactory;
        /// <summary>
        /// These start as empty strings, but the null check on the factory sends the first call
        /// down the lookup path anyway.
        /// </summary>
        private static string _gpSessionDbName = string.Empty;
        private static string _gpSessionUserId = string.Empty;
        private static string _gpSessionPassword = string.Empty;
        private static string _gpSessionDsn = string.Empty;
        private static string _sqlSessionDbName = string.Empty;
        private static string _sqlSessionUserId = string.Empty;
        private static string _sqlSessionPassword = string.Empty;
        private static string _sqlSessionDsn = string.Empty;

        private static GPSettingsContext _gpSettingsContext = new GPSettingsContext();

        /// <summary>
        /// isGpUser defaults to true, so callers that omit it get the GP path.
        /// </summary>
        public static ISession OpenSession(string systemSqlDsn, string dbName, string userId, string password, bool isGpUser = true)
        {
            if (!isGpUser)
            {
                return OpenRegularSqlSession(systemSqlDsn, dbName, userId, password);
            }
            return OpenGpConnectionSession(systemSqlDsn, dbName, userId, password);
        }



        /// <summary>
        /// Lookup key for cached factories; its fields must not change after the key is stored,
        /// because its hash is computed from them.
        /// </summary>
        private class SessionFactoryKey
        {
            public string DbName { get; set; }
            public string SqlServerName { get; set; }
            public string UserId { get; set; }
            public string Password { get; set; }
        }

        private class SessionFactoryKeyEqualityComparator : IEqualityComparer<SessionFactoryKey>
        {
            /// <summary>
            /// Two null keys are equal and a null never equals a non-null key; otherwise all four
            /// strings must match by ordinal comparison.
            /// </summary>
            public bool Equals(SessionFactoryKey x, SessionFactoryKey y)
            {
                if (x == null || y == null)
                    return x == y;

                return x.DbName == y.DbName
                    && x.SqlServerName == y.SqlServerName
                    && x.UserId == y.UserId
                    && x.Password == y.Password;
            }

            public int GetHashCode(SessionFactoryKey obj)
            {
                if (obj == null)
                    return 0;
                // Fields are joined with "|". DbName "A|B" with server "C" and DbName "A" with
                // server "B|C" share a hash, but Equals still tells them apart. A null field
                // hashes the same as an empty one.
                return (obj.DbName + "|" + obj.SqlServerName + "|" + obj.UserId + "|" + obj.Password).GetHashCode();
            }
        }

        /// <summary>
        /// Each dictionary holds one factory per distinct key for the life of the process; entries
        /// are never removed here.
        /// </summary>
        private static Dictionary<SessionFactoryKey, ISessionFactory> _gpFactoriesByDbName = new Dictionary<SessionFactoryKey, ISessionFactory>(new SessionFactoryKeyEqualityComparator());
        private static Dictionary<SessionFactoryKey, ISessionFactory> _regularFactoriesByDbName = new Dictionary<SessionFactoryKey, ISessionFactory>(new SessionFactoryKeyEqualityComparator());

        private static ISession OpenRegularSqlSession(string systemSqlDsn, string dbName, string userId, string password)
        {
            return RegularSqlSessionFactory(systemSqlDsn, dbName, userId, password).OpenSession();
        }

        private static ISession OpenGpConnectionSession(string systemSqlDsn, string dbName, string userId, string password)
        {
            return GpConnectionSessionFactory(systemSqlDsn, dbName, userId, password).OpenSession();
        }

        private static ISessionFactory GpConnectionSessionFactory(string systemSqlDsn, string dbName, string userId,
            string password)
        {
            // Fast path: reuses the last factory when the DSN, database, user and password match.
            if (_gpConnectionSessionFactory == null ||
                !string.Equals(_gpSessionDsn, systemSqlDsn) ||
                !_gpSessionDbName.Equals(dbName) ||
                !_gpSessionUserId.Equals(userId) ||
                !_gpSessionPassword.Equals(password))
            {
                var key = new SessionFactoryKey
                {
                    DbName = dbName,
                    Password = password,
                    UserId = userId,
                    SqlServerName = systemSqlDsn
                };
                // Switching between databases A, B, A builds factories for A and B once each; the
                // third call misses the fast path but finds A here.
                if (!_gpFactoriesByDbName.ContainsKey(key))
                {
                    var sessionFactory =
                        InitializeGpConnectionSessionFactory(systemSqlDsn, dbName, userId, password);
                    _gpFactoriesByDbName[key] = sessionFactory;
                }
                // The last-served fields are overwritten after the lookup, so the next identical
                // call takes the fast path.
                _gpConnectionSessionFactory = _gpFactoriesByDbName[key];
                _gpSessionDbName = dbName;
                _gpSessionUserId = userId;
                _gpSessionPassword = password;
                _gpSessionDsn = systemSqlDsn;
            }

            return _gpConnectionSessionFactory;
        }

        private static ISessionFactory RegularSqlSessionFactory(string systemSqlDsn, string dbName, string userId,
            string password)
        {
            if (_regularSqlSessionFactory == null || !_sqlSessionDbName.Equals(dbName) ||
                !_sqlSessionUserId.Equals(userId) || !_sqlSessionPassword.Equals(password) ||
                !string.Equals(_sqlSessionDsn, systemSqlDsn))
            {
                var key = new SessionFactoryKey { DbName = dbName, Password = password, UserId = userId, SqlServerName = systemSqlDsn };
                if (!_regularFactoriesByDbName.ContainsKey(key))
                {
                    // Unlike the GP path, the DSN is resolved to a SQL server name before the
                    // factory is built, while the key still holds the raw DSN.
                    var sessionFactory = InitializeRegularSqlSessionFactory(SystemDsnHelper.GetSqlServerNameBySystemDsn(systemSqlDsn), dbName,
                        userId, password);
                    // Add cannot meet a duplicate key here because ContainsKey was checked just
                    // above in the same call.
                    _regularFactoriesByDbName.Add(key, sessionFactory);
                }
                _regularSqlSessionFactory = _regularFactoriesByDbName[key];
                _sqlSessionDbName = dbName;
                _sqlSessionUserId = userId;
                _sqlSessionPassword = password;
                _sqlSessionDsn = systemSqlDsn;
            }
            return _regularSqlSessionFactory;
        }

        


        


        private static string SerializeGpConnectionContext(string sqlServerName, string dbName, string userId,
            string password)
        {
            var context = new GpConnectionContext
            {
                ConnectionString = string.Format(GpConnectionStringTemplate, dbName, _gpSettingsContext.SqlTimeoutInSeconds),
                SystemSqlDsn = sqlServerName,
                Password = password,
                UserId = userId
            };
            // Serializes the GpConnectionContext with XmlSerializer into an in-memory string; the
            // writer is disposed after its text is read.
            var serializer = new XmlSerializer(typeof(GpConnectionContext));
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, context);
                return writer.ToString();
            }
        }
    }
}
