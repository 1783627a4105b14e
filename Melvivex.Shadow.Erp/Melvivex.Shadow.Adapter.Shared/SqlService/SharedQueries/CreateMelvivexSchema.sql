-- The schema that holds the sync agent's own tables and procedures, owned by dbo so that its
-- procedures reach the Dynamics GP tables through ownership chaining.
IF NOT EXISTS (SELECT * FROM sys.schemas WHERE name = 'MELVIVEX')
    EXEC ('CREATE SCHEMA [MELVIVEX] AUTHORIZATION [dbo]')
GO
