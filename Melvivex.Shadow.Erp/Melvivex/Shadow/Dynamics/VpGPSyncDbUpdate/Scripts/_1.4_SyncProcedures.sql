-- Sync requests, sessions and results, and the checks run before a sync.

-- The unfinished sync requests with a detail at the given step of the web service's bulk API.
CREATE PROCEDURE [MELVIVEX].[GetSyncRequests] @RestAPICode INT
AS
BEGIN
    SET NOCOUNT ON;
    SELECT r.Id AS SyncRequestId,
           d.Id AS SyncRequestDetailId,
           DB_NAME() AS CompanyDb,
           r.IsCompleted,
           r.SyncOption,
           d.RestAPICode AS RestApiCode,
           d.Status,
           r.SyncBegin,
           d.CreatedDate AS SyncRequestDetailCreatedDate,
           r.SyncFilePath AS SyncRequestFilePath,
           r.ModifiedDate AS SyncRequestModifiedDate,
           d.SyncSessionId,
           r.SyncUser,
           d.Url,
           d.ChunkId AS SyncRequestDetailChunkId
    FROM [MELVIVEX].[SyncRequest] r
    JOIN [MELVIVEX].[SyncRequestDetail] d ON d.SyncRequestId = r.Id
    WHERE d.RestAPICode = @RestAPICode AND ISNULL(r.IsCompleted, 0) = 0;
END
GO

-- With no session to unlock, asks for the company's sync session: it is granted (OkToSync 1)
-- unless another Melvivex user holds it locked; @ResetIsLocked first frees a lock left behind.
-- With a session to unlock, frees that session.
CREATE PROCEDURE [MELVIVEX].[UpsertSyncSession] @SyncSessionToUnlock INT, @VPUserID NVARCHAR(255), @ResetIsLocked BIT
AS
BEGIN
    SET NOCOUNT ON;
    IF @SyncSessionToUnlock <> 0
    BEGIN
        UPDATE [MELVIVEX].[SyncSession] SET IsLocked = 0
        WHERE SyncSessionId = @SyncSessionToUnlock OR (@ResetIsLocked = 1 AND VpUserId = @VPUserID);
        RETURN;
    END

    BEGIN TRANSACTION;
    IF @ResetIsLocked = 1
        UPDATE [MELVIVEX].[SyncSession] WITH (TABLOCKX) SET IsLocked = 0 WHERE IsLocked = 1;

    DECLARE @heldBy INT;
    SELECT TOP 1 @heldBy = SyncSessionId FROM [MELVIVEX].[SyncSession] WITH (TABLOCKX)
    WHERE IsLocked = 1 AND VpUserId <> @VPUserID
    ORDER BY SyncSessionId DESC;

    IF @heldBy IS NOT NULL
    BEGIN
        COMMIT TRANSACTION;
        SELECT SyncSessionId, CAST(0 AS BIT) AS OkToSync, SyncStart, UserId, VpUserId, IsLocked
        FROM [MELVIVEX].[SyncSession] WHERE SyncSessionId = @heldBy;
        RETURN;
    END

    INSERT INTO [MELVIVEX].[SyncSession] (SyncStart, UserId, VpUserId, IsLocked)
    VALUES (GETDATE(), SUSER_SNAME(), @VPUserID, 1);
    DECLARE @granted INT = SCOPE_IDENTITY();
    COMMIT TRANSACTION;
    SELECT SyncSessionId, CAST(1 AS BIT) AS OkToSync, SyncStart, UserId, VpUserId, IsLocked
    FROM [MELVIVEX].[SyncSession] WHERE SyncSessionId = @granted;
END
GO

CREATE PROCEDURE [MELVIVEX].[InsertSyncResult]
    @SyncTypeCode NVARCHAR(255), @SyncRequestID INT, @QueueID INT, @Result BIT, @ErrorMessage NVARCHAR(MAX)
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @errorId INT = NULL;
    IF ISNULL(@ErrorMessage, '') <> ''
    BEGIN
        INSERT INTO [MELVIVEX].[SyncError] (ErrorMessage) VALUES (@ErrorMessage);
        SET @errorId = SCOPE_IDENTITY();
    END
    INSERT INTO [MELVIVEX].[SyncResult] (SyncTypeCode, SyncRequestId, QueueId, Result, SyncErrorId, CreatedDate)
    VALUES (@SyncTypeCode, @SyncRequestID, @QueueID, @Result, @errorId, GETDATE());
END
GO

-- Undoes a sync request that was not sent: its queued rows, results, artifacts and details go.
CREATE PROCEDURE [MELVIVEX].[SyncRequestRollback] @SyncRequestId INT
AS
BEGIN
    SET NOCOUNT ON;
    BEGIN TRANSACTION;
    DELETE FROM [MELVIVEX].[OutQueueVendor] WHERE SyncRequestId = @SyncRequestId;
    DELETE FROM [MELVIVEX].[OutQueueCustomer] WHERE SyncRequestId = @SyncRequestId;
    DELETE FROM [MELVIVEX].[OutQueueOpenPayable] WHERE SyncRequestId = @SyncRequestId;
    DELETE FROM [MELVIVEX].[OutQueueOpenReceivableDetail] WHERE SyncRequestId = @SyncRequestId;
    DELETE FROM [MELVIVEX].[OutQueuePaymentCommand] WHERE SyncRequestId = @SyncRequestId;
    DELETE FROM [MELVIVEX].[OutQueueCheckbook] WHERE SyncRequestId = @SyncRequestId;
    DELETE FROM [MELVIVEX].[OutQueueVendorPayment] WHERE SyncRequestId = @SyncRequestId;
    DELETE FROM [MELVIVEX].[SyncResult] WHERE SyncRequestId = @SyncRequestId;
    DELETE FROM [MELVIVEX].[SyncRequestArtifact] WHERE SyncRequestId = @SyncRequestId;
    DELETE FROM [MELVIVEX].[SyncCheckpoint] WHERE SyncRequestId = @SyncRequestId;
    DELETE FROM [MELVIVEX].[SyncRequestDetail] WHERE SyncRequestId = @SyncRequestId;
    DELETE FROM [MELVIVEX].[SyncRequest] WHERE Id = @SyncRequestId;
    COMMIT TRANSACTION;
END
GO

-- One row per record type of the request: its counts and the files written for it.
CREATE PROCEDURE [MELVIVEX].[GetSyncSummaryStatistics] @SyncRequestId INT
AS
BEGIN
    SET NOCOUNT ON;
    SELECT a.SyncType,
           a.SyncRequestId,
           DB_NAME() AS CompanyDB,
           a.Direction,
           COUNT(r.Id) AS Total,
           ISNULL(SUM(CASE WHEN r.Result = 1 THEN 1 ELSE 0 END), 0) AS Success,
           ISNULL(SUM(CASE WHEN r.Result = 0 THEN 1 ELSE 0 END), 0) AS Failed,
           a.HasData,
           a.HasPayloadError,
           a.HasProcessError,
           a.Payload AS PayloadLink,
           a.ProcessResult AS ProcessedFileLink
    FROM [MELVIVEX].[SyncRequestArtifact] a
    LEFT JOIN [MELVIVEX].[SyncResult] r ON r.SyncRequestId = a.SyncRequestId AND r.SyncTypeCode = a.SyncType
    WHERE a.SyncRequestId = @SyncRequestId
    GROUP BY a.SyncType, a.SyncRequestId, a.Direction, a.HasData, a.HasPayloadError, a.HasProcessError, a.Payload, a.ProcessResult;
END
GO

CREATE PROCEDURE [MELVIVEX].[GetSyncSummaryMetadata] @SyncRequestId INT
AS
BEGIN
    SET NOCOUNT ON;
    SELECT r.Id,
           r.SyncOption,
           r.IsCompleted,
           (SELECT TOP 1 d.Status FROM [MELVIVEX].[SyncRequestDetail] d
            WHERE d.SyncRequestId = r.Id ORDER BY d.Id DESC) AS Status,
           CAST(r.SyncBegin AS DATETIME2) AS SyncBegin,
           r.ModifiedDate
    FROM [MELVIVEX].[SyncRequest] r
    WHERE r.Id = @SyncRequestId;
END
GO

-- Looked up by name, gives the vendor id; looked up by id, gives the vendor name.
CREATE PROCEDURE [MELVIVEX].[GetVPFeeVendor] @vendorName NVARCHAR(65), @vendorId NVARCHAR(15)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT TOP 1 CASE WHEN @vendorName <> '' THEN v.VENDORID ELSE v.VENDNAME END AS Vendor
    FROM dbo.PM00200 v WITH (NOLOCK)
    WHERE (@vendorName <> '' AND v.VENDNAME = @vendorName) OR (@vendorId <> '' AND v.VENDORID = @vendorId);
END
GO

-- 1 while a batch of the company is being posted in Dynamics GP (its batch activity record).
CREATE PROCEDURE [MELVIVEX].[GetGPPostingStatus] @SysDBName SYSNAME, @CompanyName NVARCHAR(65)
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @isPosting BIT = 0;
    DECLARE @sql NVARCHAR(MAX) = N'SELECT @isPosting = CASE WHEN EXISTS (SELECT 1 FROM '
        + QUOTENAME(@SysDBName) + N'.dbo.SY00800 WITH (NOLOCK) WHERE CMPNYNAM = @CompanyName) THEN 1 ELSE 0 END';
    EXEC sp_executesql @sql, N'@CompanyName NVARCHAR(65), @isPosting BIT OUTPUT', @CompanyName, @isPosting OUTPUT;
    SELECT @isPosting AS IsPosting;
END
GO

-- The text of an eConnect error code, from the system database's eConnect error table.
CREATE PROCEDURE [MELVIVEX].[GetEConnectError] @eConnectErrorCode INT, @SysDbName SYSNAME, @eConnectErrorMsg NVARCHAR(MAX)
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @sql NVARCHAR(MAX) = N'SELECT TOP 1 @eConnectErrorMsg = RTRIM(ErrorDesc) FROM '
        + QUOTENAME(@SysDbName) + N'.dbo.taErrorCode WHERE ErrorCode = @eConnectErrorCode';
    EXEC sp_executesql @sql, N'@eConnectErrorCode INT, @eConnectErrorMsg NVARCHAR(MAX) OUTPUT',
         @eConnectErrorCode, @eConnectErrorMsg OUTPUT;
    SELECT @eConnectErrorMsg AS ErrorMessage;
END
GO

-- Whether the discount taken and available posting accounts of Purchasing (series 4) and
-- Sales (series 3) are set up, active and open to account entry.
CREATE PROCEDURE [MELVIVEX].[ValidateDiscountGLAccounts]
AS
BEGIN
    SET NOCOUNT ON;
    WITH Accounts AS (
        SELECT p.SERIES, RTRIM(p.PTGACDSC) AS Description, p.ACTINDX,
               CAST(ISNULL(g.ACTIVE, 0) AS BIT) AS Active, CAST(ISNULL(g.ACCTENTR, 0) AS BIT) AS AllowEntry
        FROM dbo.SY01100 p WITH (NOLOCK)
        LEFT JOIN dbo.GL00100 g WITH (NOLOCK) ON g.ACTINDX = p.ACTINDX
        WHERE p.SERIES IN (3, 4) AND RTRIM(p.PTGACDSC) IN ('Discounts Taken', 'Discounts Available'))
    SELECT
        CAST(ISNULL(MAX(CASE WHEN SERIES = 4 AND Description = 'Discounts Taken' THEN CAST(Active AS INT) END), 0) AS BIT) AS IsPayablesDiscountTakenActive,
        CAST(ISNULL(MAX(CASE WHEN SERIES = 4 AND Description = 'Discounts Available' THEN CAST(Active AS INT) END), 0) AS BIT) AS IsPayablesDiscountAvailableActive,
        CAST(ISNULL(MAX(CASE WHEN SERIES = 4 AND Description = 'Discounts Taken' AND ACTINDX <> 0 THEN 1 END), 0) AS BIT) AS IsPayablesDiscountTakenSetup,
        CAST(ISNULL(MAX(CASE WHEN SERIES = 4 AND Description = 'Discounts Available' AND ACTINDX <> 0 THEN 1 END), 0) AS BIT) AS IsPayablesDiscountAvailableSetup,
        CAST(ISNULL(MAX(CASE WHEN SERIES = 4 AND Description = 'Discounts Taken' THEN CAST(AllowEntry AS INT) END), 0) AS BIT) AS IsPayablesDiscountTakenAllowAccountEntry,
        CAST(ISNULL(MAX(CASE WHEN SERIES = 4 AND Description = 'Discounts Available' THEN CAST(AllowEntry AS INT) END), 0) AS BIT) AS IsPayablesDiscountAvailableAllowAccountEntry,
        CAST(ISNULL(MAX(CASE WHEN SERIES = 3 AND Description = 'Discounts Taken' THEN CAST(Active AS INT) END), 0) AS BIT) AS IsSalesDiscountTakenActive,
        CAST(ISNULL(MAX(CASE WHEN SERIES = 3 AND Description = 'Discounts Available' THEN CAST(Active AS INT) END), 0) AS BIT) AS IsSalesDiscountAvailableActive,
        CAST(ISNULL(MAX(CASE WHEN SERIES = 3 AND Description = 'Discounts Taken' AND ACTINDX <> 0 THEN 1 END), 0) AS BIT) AS IsSalesDiscountTakenSetup,
        CAST(ISNULL(MAX(CASE WHEN SERIES = 3 AND Description = 'Discounts Available' AND ACTINDX <> 0 THEN 1 END), 0) AS BIT) AS IsSalesDiscountAvailableSetup,
        CAST(ISNULL(MAX(CASE WHEN SERIES = 3 AND Description = 'Discounts Taken' THEN CAST(AllowEntry AS INT) END), 0) AS BIT) AS IsSalesDiscountTakenAllowAccountEntry,
        CAST(ISNULL(MAX(CASE WHEN SERIES = 3 AND Description = 'Discounts Available' THEN CAST(AllowEntry AS INT) END), 0) AS BIT) AS IsSalesDiscountAvailableAllowAccountEntry
    FROM Accounts;
END
GO
