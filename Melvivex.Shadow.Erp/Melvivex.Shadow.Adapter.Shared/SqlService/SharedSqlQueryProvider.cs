/*
 * The detection and versioning SQL is returned as fixed strings. The create scripts are read from
 * embedded resources and split into a fresh list on every access. The history queries read and
 * append rows in MELVIVEX.SchemaHistory, and each appended row is stamped with the connection's
 * user name. The split batches go to the repository, which runs them one after another.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.ContextData;
using Melvivex.Shadow.Core.Shadow.Repository;

namespace Melvivex.Shadow.Adapter.Shared.SqlService
{
    /// <summary>
    /// Supplies the SQL that detects, creates and versions the MELVIVEX schema and role. The create
    /// scripts are embedded resources split into batches.
    /// </summary>
    public class SharedSqlQueryProvider : ISharedSqlQueryProvider
    {
        private readonly IERPConnectionContextData _connectionContextData;
        /// <summary>
        /// Manifest resource names must match the embedded file's namespace and folder path
        /// exactly; otherwise GetManifestResourceStream returns null and the StreamReader
        /// constructor throws.
        /// </summary>
        private const string CreateRoleResourceName = "Melvivex.Shadow.Adapter.Shared.SqlService.SharedQueries.CreateMelvivexRole.sql";
        private const string CreateSchemaResourceName = "Melvivex.Shadow.Adapter.Shared.SqlService.SharedQueries.CreateMelvivexSchema.sql";
        private readonly ISqlBatchSplitter _sqlBatchSplitter;

        public SharedSqlQueryProvider(ISqlBatchSplitter sqlBatchSplitter, IERPConnectionContextData connectionContextData)
        {
            sqlBatchSplitter.RequireNotNull("sqlBatchSplitter");
            connectionContextData.RequireNotNull("connectionContextData");
            _sqlBatchSplitter = sqlBatchSplitter;
            _connectionContextData = connectionContextData;
        }

        public List<string> CreateVPSchemaQueries
        {
            get { return GetQueries(CreateSchemaResourceName); }
        }

        public List<string> CreateVPRoleQueries
        {
            get { return GetQueries(CreateRoleResourceName); }
        }

        /// <summary>
        /// Returns 1 for db_owner members. Otherwise it returns the MELVIVEX role membership, which
        /// is 0 or 1, or -1 when that role does not exist. Callers treat only 1 as ownership.
        /// </summary>
        public string ValidateSchemaOwnershipQuery
        {
            get
            {
                return
                    @"
                        SELECT CASE 
                          WHEN IS_MEMBER('db_owner') = 1 THEN 1
                          ELSE ( SELECT ISNULL(IS_MEMBER('MELVIVEX'),-1) )
                        END";
            }
        }

        /// <summary>
        /// Returns 1 only when the MELVIVEX schema exists and also holds the SyncAgentVersionHistory
        /// table. A schema without that table counts as not installed.
        /// </summary>
        public string MelvivexSchemaExistQuery
        {
            get
            {
                return @"
IF (SELECT COUNT(*) FROM SYS.SCHEMAS WHERE NAME = 'MELVIVEX') = 0
	SELECT 0
ELSE
BEGIN
	IF OBJECT_ID(N'MELVIVEX.SyncAgentVersionHistory', N'U') IS NULL
	BEGIN
		SELECT 0
	END
	ELSE
		SELECT 1
END";
            }
        }

        public string MelvivexRoleExistQuery
        {
            // Returns a count, which callers compare against "0".
            get { return "SELECT COUNT(*) FROM SYS.DATABASE_PRINCIPALS WHERE NAME = 'MELVIVEX'"; }
        }

        public string InsertSchemaHistory(int version)
        {
            // The version is formatted as an integer literal. Single quotes in the user name are
            // doubled, so O'Neil becomes 'O''Neil' and stays one literal. sp_executesql then
            // passes both values as parameters to the insert.
            return string.Format(@"EXEC sp_executesql 
                                N'INSERT INTO [MELVIVEX].[SchemaHistory] ([Version], [UpdatedBy]) VALUES (@version, @user)'
                                ,N'@version int, @user NVARCHAR(MAX)'
                                ,{0}
                                ,'{1}'", version, _connectionContextData.User.Replace("'","''"));
        }

        /// <summary>
        /// Returns the highest recorded version, or 0 when the SchemaHistory table is missing or
        /// empty. The table name is matched case-insensitively through LOWER.
        /// </summary>
        public string CurrentSchemaVersionQuery
        {
            get
            {
                return @"   DECLARE @schemaHistoryVersion INT;
                            SET @schemaHistoryVersion = 0;

                            IF EXISTS	(
			                            SELECT *
			                            FROM INFORMATION_SCHEMA.TABLES 
			                            WHERE	TABLE_TYPE='BASE TABLE' 
					                            AND TABLE_SCHEMA='MELVIVEX'
					                            AND LOWER(TABLE_NAME)='schemahistory'
			                            )
	                            BEGIN
		                            SELECT TOP 1 @schemaHistoryVersion = [Version]
		                            FROM MELVIVEX.SchemaHistory
		                            ORDER BY [Version] DESC;
	                            END

                            SELECT @schemaHistoryVersion;
                            ";
            }
        }

        private List<string> GetQueries(string resourceName)
        {
            // The script is read from this assembly on every call; nothing is cached.
            using (var stream = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName)))
            {
                var sql = stream.ReadToEnd();
                return _sqlBatchSplitter.SplitQueries(sql);
            }
        }
    }
}
