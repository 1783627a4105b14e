-- Version 2: the trading-partner filter and the e-mail addresses of vendors and customers.

-- Every active vendor with its filter setting; a vendor without a setting is synced.
CREATE PROCEDURE [MELVIVEX].[GetVendorsForFilter] @SysDbName SYSNAME
AS
BEGIN
    SET NOCOUNT ON;
    SELECT RTRIM(v.VENDORID) AS RefId,
           RTRIM(v.VENDNAME) AS Name,
           'Vendors' AS EntityType,
           ISNULL(f.SyncEnabled, CAST(1 AS BIT)) AS SyncEnabled,
           ISNULL(f.SyncDocumentsEnabled, CAST(1 AS BIT)) AS SyncDocumentsEnabled,
           f.UserId,
           ISNULL(CAST(CAST(e.EmailToAddress AS VARCHAR(MAX)) AS NVARCHAR(255)), N'') AS EmailAddress,
           f.CreatedDate
    FROM dbo.PM00200 v WITH (NOLOCK)
    LEFT JOIN dbo.SY01200 e WITH (NOLOCK) ON e.Master_Type = 'VEN' AND e.Master_ID = v.VENDORID AND e.ADRSCODE = v.VADDCDPR
    LEFT JOIN [MELVIVEX].[FilterSettingDetail] f ON f.EntityType = 'Vendors' AND f.EntityKey = RTRIM(v.VENDORID)
    WHERE v.VENDSTTS = 1;
END
GO

CREATE PROCEDURE [MELVIVEX].[GetCustomersForFilter] @SysDbName SYSNAME
AS
BEGIN
    SET NOCOUNT ON;
    SELECT RTRIM(c.CUSTNMBR) AS RefId,
           RTRIM(c.CUSTNAME) AS Name,
           'Customers' AS EntityType,
           ISNULL(f.SyncEnabled, CAST(1 AS BIT)) AS SyncEnabled,
           ISNULL(f.SyncDocumentsEnabled, CAST(1 AS BIT)) AS SyncDocumentsEnabled,
           f.UserId,
           ISNULL(CAST(CAST(e.EmailToAddress AS VARCHAR(MAX)) AS NVARCHAR(255)), N'') AS EmailAddress,
           f.CreatedDate
    FROM dbo.RM00101 c WITH (NOLOCK)
    LEFT JOIN dbo.SY01200 e WITH (NOLOCK) ON e.Master_Type = 'CUS' AND e.Master_ID = c.CUSTNMBR AND e.ADRSCODE = c.ADRSCODE
    LEFT JOIN [MELVIVEX].[FilterSettingDetail] f ON f.EntityType = 'Customers' AND f.EntityKey = RTRIM(c.CUSTNMBR)
    WHERE c.INACTIVE = 0;
END
GO

-- The e-mail addresses (';'-separated) on the primary address of each vendor or customer.
CREATE PROCEDURE [MELVIVEX].[GetEntityEmail] @EntityType NVARCHAR(20)
AS
BEGIN
    SET NOCOUNT ON;
    IF @EntityType = 'Vendors'
        SELECT RTRIM(v.VENDORID) AS ErpRefId, CAST(CAST(e.EmailToAddress AS VARCHAR(MAX)) AS NVARCHAR(MAX)) AS EmailToAddress
        FROM dbo.PM00200 v WITH (NOLOCK)
        JOIN dbo.SY01200 e WITH (NOLOCK) ON e.Master_Type = 'VEN' AND e.Master_ID = v.VENDORID AND e.ADRSCODE = v.VADDCDPR
        WHERE DATALENGTH(e.EmailToAddress) > 0;
    ELSE
        SELECT RTRIM(c.CUSTNMBR) AS ErpRefId, CAST(CAST(e.EmailToAddress AS VARCHAR(MAX)) AS NVARCHAR(MAX)) AS EmailToAddress
        FROM dbo.RM00101 c WITH (NOLOCK)
        JOIN dbo.SY01200 e WITH (NOLOCK) ON e.Master_Type = 'CUS' AND e.Master_ID = c.CUSTNMBR AND e.ADRSCODE = c.ADRSCODE
        WHERE DATALENGTH(e.EmailToAddress) > 0;
END
GO

-- Sets the e-mail address on the primary address of a vendor or customer. @UpsertResult is
-- 'Success', or the reason it failed ('NOADDRESS' when the record has no primary address).
CREATE PROCEDURE [MELVIVEX].[UpsertEntityEmail]
    @SysDbName SYSNAME, @EntityType NVARCHAR(20), @EntityKey NVARCHAR(15), @EmailAddress NVARCHAR(MAX),
    @UpsertResult VARCHAR(1000) OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @masterType CHAR(3), @addressCode CHAR(15);
    IF @EntityType = 'Vendors'
        SELECT @masterType = 'VEN', @addressCode = a.ADRSCODE
        FROM dbo.PM00200 v JOIN dbo.PM00300 a ON a.VENDORID = v.VENDORID AND a.ADRSCODE = v.VADDCDPR
        WHERE v.VENDORID = @EntityKey;
    ELSE
        SELECT @masterType = 'CUS', @addressCode = a.ADRSCODE
        FROM dbo.RM00101 c JOIN dbo.RM00102 a ON a.CUSTNMBR = c.CUSTNMBR AND a.ADRSCODE = c.ADRSCODE
        WHERE c.CUSTNMBR = @EntityKey;

    IF @addressCode IS NULL
    BEGIN
        SET @UpsertResult = 'NOADDRESS: ' + @EntityKey + ' has no primary address.';
        RETURN;
    END

    BEGIN TRY
        UPDATE dbo.SY01200 SET EmailToAddress = CAST(@EmailAddress AS VARCHAR(MAX))
        WHERE Master_Type = @masterType AND Master_ID = @EntityKey AND ADRSCODE = @addressCode;
        IF @@ROWCOUNT = 0
            INSERT INTO dbo.SY01200 (Master_Type, Master_ID, ADRSCODE, EmailToAddress, EmailCcAddress, EmailBccAddress)
            VALUES (@masterType, @EntityKey, @addressCode, CAST(@EmailAddress AS VARCHAR(MAX)), '', '');
        SET @UpsertResult = 'Success';
    END TRY
    BEGIN CATCH
        SET @UpsertResult = LEFT(ERROR_MESSAGE(), 1000);
    END CATCH
END
GO

-- How the vendor or customer filter is used, for telemetry.
CREATE PROCEDURE [MELVIVEX].[GetSyncFilterTelemetry] @EntityType NVARCHAR(20), @SysDbName SYSNAME
AS
BEGIN
    SET NOCOUNT ON;
    CREATE TABLE #Entities (RefId NVARCHAR(255), Name NVARCHAR(255), EntityType NVARCHAR(20), SyncEnabled BIT,
                            SyncDocumentsEnabled BIT, UserId NVARCHAR(255), EmailAddress NVARCHAR(255), CreatedDate DATETIME);
    IF @EntityType = 'Vendors'
        INSERT INTO #Entities EXEC [MELVIVEX].[GetVendorsForFilter] @SysDbName;
    ELSE
        INSERT INTO #Entities EXEC [MELVIVEX].[GetCustomersForFilter] @SysDbName;

    SELECT COUNT(*) AS TotalEligible,
           ISNULL(SUM(CASE WHEN SyncEnabled = 1 THEN 1 ELSE 0 END), 0) AS TotalSelected,
           ISNULL(SUM(CASE WHEN SyncEnabled = 1 AND SyncDocumentsEnabled = 1 THEN 1 ELSE 0 END), 0) AS TotalDocEnabled,
           ISNULL(SUM(CASE WHEN SyncEnabled = 1 AND Emails = 1 THEN 1 ELSE 0 END), 0) AS TotalSelectedWithSingleEmail,
           ISNULL(SUM(CASE WHEN SyncEnabled = 1 AND Emails > 1 THEN 1 ELSE 0 END), 0) AS TotalSelectedWithMultipleEmails,
           ISNULL(SUM(CASE WHEN SyncEnabled = 0 AND Emails = 1 THEN 1 ELSE 0 END), 0) AS TotalNotSelectedWithSingleEmail,
           ISNULL(SUM(CASE WHEN SyncEnabled = 0 AND Emails > 1 THEN 1 ELSE 0 END), 0) AS TotalNotSelectedWithMultipleEmails
    FROM (SELECT SyncEnabled, SyncDocumentsEnabled,
                 CASE WHEN ISNULL(RTRIM(EmailAddress), '') = '' THEN 0
                      ELSE 1 + LEN(EmailAddress) - LEN(REPLACE(EmailAddress, ';', '')) END AS Emails
          FROM #Entities) e;
END
GO
