-- The role whose members run the sync agent: it may read and change the MELVIVEX tables and
-- run its procedures. Users join it through GrantVPSchemaQueries.
IF NOT EXISTS (SELECT * FROM sys.database_principals WHERE name = 'MELVIVEX' AND type = 'R')
    EXEC ('CREATE ROLE [MELVIVEX] AUTHORIZATION [dbo]')
GO

GRANT SELECT, INSERT, UPDATE, DELETE, EXECUTE ON SCHEMA::[MELVIVEX] TO [MELVIVEX]
GO
