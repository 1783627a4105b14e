-- Outbound: the Dynamics GP records queued for Melvivex. A record is queued when its checksum
-- differs from the one recorded when it was last sent; archiving a sync request records the
-- checksums of the records sent without a failure, so failed and changed records go again.
-- Helpers take the queue, key and view names from the procedures below, never from callers.

CREATE PROCEDURE [MELVIVEX].[EnqueueChanged]
    @Queue SYSNAME, @KeyColumn SYSNAME, @Source SYSNAME, @EntityType NVARCHAR(50), @SyncRequestID INT, @SyncAll BIT
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @sql NVARCHAR(MAX) = N'
INSERT INTO [MELVIVEX].' + QUOTENAME(@Queue) + N' (SyncRequestId, ' + QUOTENAME(@KeyColumn) + N')
SELECT @SyncRequestID, s.EntityKey
FROM (SELECT EntityKey, CHECKSUM_AGG(RowHash) AS RowHash FROM [MELVIVEX].' + QUOTENAME(@Source) + N' GROUP BY EntityKey) s
LEFT JOIN [MELVIVEX].[SyncHash] h ON h.EntityType = @EntityType AND h.EntityKey = s.EntityKey
WHERE (@SyncAll = 1 OR h.RowHash IS NULL OR h.RowHash <> s.RowHash)
  AND NOT EXISTS (SELECT 1 FROM [MELVIVEX].' + QUOTENAME(@Queue) + N' q
                  WHERE q.SyncRequestId = @SyncRequestID AND q.' + QUOTENAME(@KeyColumn) + N' = s.EntityKey)';
    EXEC sp_executesql @sql, N'@SyncRequestID INT, @EntityType NVARCHAR(50), @SyncAll BIT',
         @SyncRequestID, @EntityType, @SyncAll;
END
GO

CREATE PROCEDURE [MELVIVEX].[CountChanged]
    @Source SYSNAME, @EntityType NVARCHAR(50), @MoneyColumn SYSNAME = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @sql NVARCHAR(MAX) = N'
SELECT COUNT(*) AS EligibleCount' + CASE WHEN @MoneyColumn IS NULL THEN N'' ELSE N', SUM(s.Money) AS DollarSum' END + N'
FROM (SELECT EntityKey, CHECKSUM_AGG(RowHash) AS RowHash'
        + CASE WHEN @MoneyColumn IS NULL THEN N'' ELSE N', MAX(' + QUOTENAME(@MoneyColumn) + N') AS Money' END + N'
      FROM [MELVIVEX].' + QUOTENAME(@Source) + N' GROUP BY EntityKey) s
LEFT JOIN [MELVIVEX].[SyncHash] h ON h.EntityType = @EntityType AND h.EntityKey = s.EntityKey
WHERE h.RowHash IS NULL OR h.RowHash <> s.RowHash';
    EXEC sp_executesql @sql, N'@EntityType NVARCHAR(50)', @EntityType;
END
GO

-- Keeps the checksums of the request's queued rows that have no failed result.
CREATE PROCEDURE [MELVIVEX].[RecordSyncHash]
    @Queue SYSNAME, @KeyColumn SYSNAME, @Source SYSNAME, @EntityType NVARCHAR(50), @SyncRequestID INT, @SyncTypeCode NVARCHAR(255)
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @sql NVARCHAR(MAX) = N'
MERGE [MELVIVEX].[SyncHash] AS h
USING (SELECT s.EntityKey, CHECKSUM_AGG(s.RowHash) AS RowHash
       FROM [MELVIVEX].' + QUOTENAME(@Queue) + N' q
       JOIN [MELVIVEX].' + QUOTENAME(@Source) + N' s ON s.EntityKey = q.' + QUOTENAME(@KeyColumn) + N'
       WHERE q.SyncRequestId = @SyncRequestID
         AND NOT EXISTS (SELECT 1 FROM [MELVIVEX].[SyncResult] r
                         WHERE r.SyncRequestId = @SyncRequestID AND (@SyncTypeCode IS NULL OR r.SyncTypeCode = @SyncTypeCode)
                           AND r.QueueId = q.Id AND r.Result = 0)
       GROUP BY s.EntityKey) AS src
ON h.EntityType = @EntityType AND h.EntityKey = src.EntityKey
WHEN MATCHED THEN UPDATE SET RowHash = src.RowHash, SyncRequestId = @SyncRequestID
WHEN NOT MATCHED THEN INSERT (EntityType, EntityKey, RowHash, SyncRequestId) VALUES (@EntityType, src.EntityKey, src.RowHash, @SyncRequestID);';
    EXEC sp_executesql @sql, N'@SyncRequestID INT, @EntityType NVARCHAR(50), @SyncTypeCode NVARCHAR(255)',
         @SyncRequestID, @EntityType, @SyncTypeCode;
END
GO

-- Records a success for each queued row of the request that has no result yet, keeps the
-- checksums of the rows sent without a failure and empties the request's queue.
CREATE PROCEDURE [MELVIVEX].[ArchiveQueue]
    @Queue SYSNAME, @KeyColumn SYSNAME, @Source SYSNAME, @EntityType NVARCHAR(50), @SyncRequestID INT, @SyncTypeCode NVARCHAR(255)
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @sql NVARCHAR(MAX) = N'
INSERT INTO [MELVIVEX].[SyncResult] (SyncTypeCode, SyncRequestId, QueueId, Result, CreatedDate)
SELECT @SyncTypeCode, @SyncRequestID, q.Id, 1, GETDATE()
FROM [MELVIVEX].' + QUOTENAME(@Queue) + N' q
WHERE q.SyncRequestId = @SyncRequestID
  AND NOT EXISTS (SELECT 1 FROM [MELVIVEX].[SyncResult] r
                  WHERE r.SyncRequestId = @SyncRequestID AND r.SyncTypeCode = @SyncTypeCode AND r.QueueId = q.Id);';
    EXEC sp_executesql @sql, N'@SyncRequestID INT, @SyncTypeCode NVARCHAR(255)', @SyncRequestID, @SyncTypeCode;
    EXEC [MELVIVEX].[RecordSyncHash] @Queue, @KeyColumn, @Source, @EntityType, @SyncRequestID, @SyncTypeCode;
    SET @sql = N'DELETE FROM [MELVIVEX].' + QUOTENAME(@Queue) + N' WHERE SyncRequestId = @SyncRequestID';
    EXEC sp_executesql @sql, N'@SyncRequestID INT', @SyncRequestID;
END
GO

CREATE PROCEDURE [MELVIVEX].[GetVendors] @SyncRequestID INT, @SyncAll BIT = 0
AS
BEGIN
    SET NOCOUNT ON;
    EXEC [MELVIVEX].[EnqueueChanged] 'OutQueueVendor', 'ERPVendorId', 'VendorSource', 'GPVendor', @SyncRequestID, @SyncAll;
    SELECT q.Id,
       q.SyncRequestId,
       s.RefId,
       s.Name,
       s.PrintOnCheckAs,
       s.AddressLine1,
       s.AddressLine2,
       s.AddressLine3,
       s.City,
       s.StateProvince,
       s.PostalCode,
       s.Country,
       s.FullContactName,
       s.PhoneNumber1,
       s.EmailAddressToParse,
       s.IsBlocked,
       s.CreatedDate,
       s.ModifiedDate
    FROM [MELVIVEX].[OutQueueVendor] q
    JOIN [MELVIVEX].[VendorSource] s ON s.EntityKey = q.ERPVendorId
    WHERE q.SyncRequestId = @SyncRequestID;
END
GO

CREATE PROCEDURE [MELVIVEX].[ArchiveVendorsFromQueue] @SyncRequestID INT, @SyncTypeCode NVARCHAR(255)
AS
    EXEC [MELVIVEX].[ArchiveQueue] 'OutQueueVendor', 'ERPVendorId', 'VendorSource', 'GPVendor', @SyncRequestID, @SyncTypeCode;
GO

CREATE PROCEDURE [MELVIVEX].[GetCountVendorQueue] @SysDbName SYSNAME
AS
    EXEC [MELVIVEX].[CountChanged] 'VendorSource', 'GPVendor';
GO

CREATE PROCEDURE [MELVIVEX].[GetCustomers] @SyncRequestID INT
AS
BEGIN
    SET NOCOUNT ON;
    EXEC [MELVIVEX].[EnqueueChanged] 'OutQueueCustomer', 'ERPCustomerId', 'CustomerSource', 'GPCustomer', @SyncRequestID, 0;
    SELECT q.Id,
       q.SyncRequestId,
       s.RefId,
       s.Name,
       s.StatementName,
       s.FullContactName,
       s.AddressLine1,
       s.AddressLine2,
       s.AddressLine3,
       s.City,
       s.StateProvince,
       s.PostalCode,
       s.Country,
       s.Phone1,
       s.EmailAddressToParse,
       s.IsBlocked,
       s.ParentCustomerId,
       s.CreatedDate,
       s.ModifiedDate
    FROM [MELVIVEX].[OutQueueCustomer] q
    JOIN [MELVIVEX].[CustomerSource] s ON s.EntityKey = q.ERPCustomerId
    WHERE q.SyncRequestId = @SyncRequestID;
END
GO

CREATE PROCEDURE [MELVIVEX].[ArchiveCustomersFromQueue] @SyncRequestID INT, @SyncTypeCode NVARCHAR(255)
AS
    EXEC [MELVIVEX].[ArchiveQueue] 'OutQueueCustomer', 'ERPCustomerId', 'CustomerSource', 'GPCustomer', @SyncRequestID, @SyncTypeCode;
GO

CREATE PROCEDURE [MELVIVEX].[GetCountCustomersQueue] @SysDbName SYSNAME
AS
    EXEC [MELVIVEX].[CountChanged] 'CustomerSource', 'GPCustomer';
GO

CREATE PROCEDURE [MELVIVEX].[GetOpenPayables] @SyncRequestID INT, @SyncAll BIT = 0
AS
BEGIN
    SET NOCOUNT ON;
    EXEC [MELVIVEX].[EnqueueChanged] 'OutQueueOpenPayable', 'VoucherRefId', 'PayableSource', 'GPPayable', @SyncRequestID, @SyncAll;
    SELECT q.Id,
       q.SyncRequestId,
       s.VoucherRefId,
       s.VendInvoiceNumber,
       s.Payee,
       s.VendorCompanyName,
       s.EmailAddressToParse,
       s.Amount,
       s.Balance,
       s.CurrencyCode,
       s.InvoiceDate,
       s.DueDate,
       s.IsVoided,
       s.IsBlocked,
       s.ModifiedDate
    FROM [MELVIVEX].[OutQueueOpenPayable] q
    JOIN [MELVIVEX].[PayableSource] s ON s.EntityKey = q.VoucherRefId
    WHERE q.SyncRequestId = @SyncRequestID;
END
GO

CREATE PROCEDURE [MELVIVEX].[ArchiveOpenPayablesFromQueue] @SyncRequestID INT, @SyncTypeCode NVARCHAR(255)
AS
    EXEC [MELVIVEX].[ArchiveQueue] 'OutQueueOpenPayable', 'VoucherRefId', 'PayableSource', 'GPPayable', @SyncRequestID, @SyncTypeCode;
GO

CREATE PROCEDURE [MELVIVEX].[GetCountPayablesQueue] @SysDbName SYSNAME
AS
    EXEC [MELVIVEX].[CountChanged] 'PayableSource', 'GPPayable', 'Balance';
GO

CREATE PROCEDURE [MELVIVEX].[GetOpenReceivablesDetail] @SyncRequestID INT
AS
BEGIN
    SET NOCOUNT ON;
    EXEC [MELVIVEX].[EnqueueChanged] 'OutQueueOpenReceivableDetail', 'RefId', 'ReceivableSource', 'GPReceivable', @SyncRequestID, 0;
    SELECT q.Id,
       q.SyncRequestId,
       s.RefId,
       s.CustomerRefId,
       s.CustomerCompanyName,
       s.InvoiceNumber,
       s.InvoiceDate,
       s.DueDate,
       s.TotalAmount,
       s.Balance,
       s.CurrencyCode,
       s.Description,
       s.CustomerEmailAddress,
       s.PurchaseOrderNumber,
       s.BillToAddressLine1,
       s.BillToAddressLine2,
       s.BillToAddressLine3,
       s.BillToAddressCity,
       s.BillToAddressStateProvince,
       s.BillToAddressPostalCode,
       s.BillToAddressCountry,
       s.BillToAddressContactName,
       s.BillToContactPhoneNumber,
       s.CreatedDate,
       s.ModifiedDate
    FROM [MELVIVEX].[OutQueueOpenReceivableDetail] q
    JOIN [MELVIVEX].[ReceivableSource] s ON s.EntityKey = q.RefId
    WHERE q.SyncRequestId = @SyncRequestID;
END
GO

CREATE PROCEDURE [MELVIVEX].[ArchiveOpenReceivalbesDetailFromQueue] @SyncRequestID INT, @SyncTypeCode NVARCHAR(255)
AS
    EXEC [MELVIVEX].[ArchiveQueue] 'OutQueueOpenReceivableDetail', 'RefId', 'ReceivableSource', 'GPReceivable', @SyncRequestID, @SyncTypeCode;
GO

CREATE PROCEDURE [MELVIVEX].[GetCountReceivablesQueue] @SysDbName SYSNAME
AS
    EXEC [MELVIVEX].[CountChanged] 'ReceivableSource', 'GPReceivable', 'Balance';
GO

CREATE PROCEDURE [MELVIVEX].[GetCheckbooks] @SyncRequestID INT
AS
BEGIN
    SET NOCOUNT ON;
    EXEC [MELVIVEX].[EnqueueChanged] 'OutQueueCheckbook', 'ERPBankAccountId', 'CheckbookSource', 'GPCheckbook', @SyncRequestID, 0;
    SELECT q.Id,
       q.SyncRequestId,
       s.CheckbookId,
       s.Name,
       s.DefaultCurrency,
       s.NextCheckNumber,
       s.BankRoutingNumber,
       s.BankAccountNumber,
       s.BankAddressLine1,
       s.BankAddressLine2,
       s.BankAddressLine3,
       s.BankCity,
       s.BankState,
       s.BankPostalCode,
       s.BankCountryCode,
       s.AccountingPackageId,
       s.CreatedDate,
       s.ModifiedDate
    FROM [MELVIVEX].[OutQueueCheckbook] q
    JOIN [MELVIVEX].[CheckbookSource] s ON s.EntityKey = q.ERPBankAccountId
    WHERE q.SyncRequestId = @SyncRequestID;
END
GO

CREATE PROCEDURE [MELVIVEX].[ArchiveCheckbooksFromQueue] @SyncRequestID INT, @SyncTypeCode NVARCHAR(255)
AS
    EXEC [MELVIVEX].[ArchiveQueue] 'OutQueueCheckbook', 'ERPBankAccountId', 'CheckbookSource', 'GPCheckbook', @SyncRequestID, @SyncTypeCode;
GO

CREATE PROCEDURE [MELVIVEX].[GetCountCheckbooksQueue] @SysDbName SYSNAME
AS
    EXEC [MELVIVEX].[CountChanged] 'CheckbookSource', 'GPCheckbook';
GO

CREATE PROCEDURE [MELVIVEX].[GetVendorPayments] @SyncRequestID INT
AS
BEGIN
    SET NOCOUNT ON;
    EXEC [MELVIVEX].[EnqueueChanged] 'OutQueueVendorPayment', 'RefId', 'VendorPaymentSource', 'GPVendorPayment', @SyncRequestID, 0;
    SELECT q.Id,
       q.SyncRequestId,
       s.RefId,
       s.ReferenceNumber,
       s.VendorRefId,
       s.VendorCompanyName,
       s.PayToTheOrderOf,
       s.PaymentDate,
       s.Amount,
       s.CurrencyCode,
       s.MarkedAsVoid,
       s.PaymentMethodType,
       s.PaymentMethodName,
       s.RemittanceRefId,
       s.RemittanceInvoiceNumber,
       s.RemittanceFromVoucherNumber,
       s.RemittanceFromDocumentNumber,
       s.RemittanceFromDocumentType,
       s.RemittanceFromDocumentDate,
       s.RemittancePaidAmount,
       s.RemittanceDiscountAmount,
       s.RemittanceGrossAmount,
       s.RemittanceMemo,
       s.ModifiedDate
    FROM [MELVIVEX].[OutQueueVendorPayment] q
    JOIN [MELVIVEX].[VendorPaymentSource] s ON s.EntityKey = q.RefId
    WHERE q.SyncRequestId = @SyncRequestID;
END
GO

CREATE PROCEDURE [MELVIVEX].[ArchiveVendorPaymentsFromQueue] @SyncRequestID INT, @SyncTypeCode NVARCHAR(255)
AS
    EXEC [MELVIVEX].[ArchiveQueue] 'OutQueueVendorPayment', 'RefId', 'VendorPaymentSource', 'GPVendorPayment', @SyncRequestID, @SyncTypeCode;
GO

CREATE PROCEDURE [MELVIVEX].[GetCountVendorPaymentsQueue] @SysDbName SYSNAME
AS
    EXEC [MELVIVEX].[CountChanged] 'VendorPaymentSource', 'GPVendorPayment', 'Amount';
GO

-- The vendors named in a delimited list, whatever their checksums.
CREATE PROCEDURE [MELVIVEX].[GetVendorsWithVendorFilter]
    @SyncRequestID INT, @SyncAll BIT, @Delimiter NVARCHAR(5), @DelimitedVendorIds NVARCHAR(MAX)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT 0 AS Id,
       @SyncRequestID AS SyncRequestId,
       s.RefId,
       s.Name,
       s.PrintOnCheckAs,
       s.AddressLine1,
       s.AddressLine2,
       s.AddressLine3,
       s.City,
       s.StateProvince,
       s.PostalCode,
       s.Country,
       s.FullContactName,
       s.PhoneNumber1,
       s.EmailAddressToParse,
       s.IsBlocked,
       s.CreatedDate,
       s.ModifiedDate
    FROM [MELVIVEX].[VendorSource] s
    WHERE @SyncAll = 1 OR @Delimiter + @DelimitedVendorIds + @Delimiter LIKE '%' + @Delimiter + s.EntityKey + @Delimiter + '%';
END
GO

-- The open payables a delimited list of vouchers names, whatever their checksums.
CREATE PROCEDURE [MELVIVEX].[GetOpenPayablesWithVoucherFilter]
    @SyncRequestID INT, @SyncAll BIT, @Delimiter NVARCHAR(5), @DelimitedAppliedToVoucherNumbers NVARCHAR(MAX), @SysDbName SYSNAME
AS
BEGIN
    SET NOCOUNT ON;
    SELECT 0 AS Id,
       @SyncRequestID AS SyncRequestId,
       s.VoucherRefId,
       s.VendInvoiceNumber,
       s.Payee,
       s.VendorCompanyName,
       s.EmailAddressToParse,
       s.Amount,
       s.Balance,
       s.CurrencyCode,
       s.InvoiceDate,
       s.DueDate,
       s.IsVoided,
       s.IsBlocked,
       s.ModifiedDate
    FROM [MELVIVEX].[PayableSource] s
    WHERE @SyncAll = 1 OR @Delimiter + @DelimitedAppliedToVoucherNumbers + @Delimiter LIKE '%' + @Delimiter + s.EntityKey + @Delimiter + '%';
END
GO

-- The payments of one payment batch and checkbook, queued afresh for the request.
CREATE PROCEDURE [MELVIVEX].[GetPaymentCommands]
    @SyncRequestID INT, @SysDbName SYSNAME, @BatchId NVARCHAR(15), @BankAccountId NVARCHAR(15)
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO [MELVIVEX].[OutQueuePaymentCommand] (SyncRequestId, AppliedToVoucherNumber, AppliedToDocumentType, CheckVoucherNumber)
    SELECT @SyncRequestID, s.AppliedToVoucherNumber, s.AppliedToDocumentType, s.EntityKey
    FROM [MELVIVEX].[PaymentCommandSource] s
    WHERE s.BatchNumber = @BatchId AND s.CheckbookId = @BankAccountId;
    SELECT q.Id,
       q.SyncRequestId,
       s.CheckDexRowId,
       s.ERPVendorId,
       s.VendorName,
       s.PayToTheOrderOf,
       s.AddressLine1,
       s.AddressLine2,
       s.AddressCity,
       s.AddressState,
       s.AddressPostalCode,
       s.AddressCountry,
       s.VendorEmail,
       s.CheckbookId,
       s.BankRoutingNumber,
       s.BankAccountNumber,
       s.BatchNumber,
       s.CheckNumber,
       s.CheckVoucherNumber,
       s.CheckDate,
       s.CurrencyCode,
       s.CheckAmount,
       s.CheckComment,
       s.AppliedToVoucherNumber,
       s.AppliedToDocumentNumber,
       s.AppliedToDocumentType,
       s.AppliedToDocumentDate,
       s.AppliedToDescription,
       s.DiscountTakenAmount,
       s.TotalAppliedAmount,
       s.AppliedAmountFromPayment,
       s.AppliedFromVoucherNumber,
       s.AppliedFromDocumentNumber,
       s.AppliedFromDocumentType,
       s.AppliedFromDocumentDate,
       s.CreatedDate,
       s.ModifiedDate
    FROM [MELVIVEX].[OutQueuePaymentCommand] q
    JOIN [MELVIVEX].[PaymentCommandSource] s ON s.EntityKey = q.CheckVoucherNumber
         AND ISNULL(s.AppliedToVoucherNumber, '') = ISNULL(q.AppliedToVoucherNumber, '')
    WHERE q.SyncRequestId = @SyncRequestID;
END
GO

CREATE PROCEDURE [MELVIVEX].[ArchivePaymentCommandsFromQueue] @SyncRequestID INT, @SyncTypeCode NVARCHAR(255)
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO [MELVIVEX].[SyncResult] (SyncTypeCode, SyncRequestId, QueueId, Result, CreatedDate)
    SELECT @SyncTypeCode, @SyncRequestID, q.Id, 1, GETDATE()
    FROM [MELVIVEX].[OutQueuePaymentCommand] q
    WHERE q.SyncRequestId = @SyncRequestID
      AND NOT EXISTS (SELECT 1 FROM [MELVIVEX].[SyncResult] r
                      WHERE r.SyncRequestId = @SyncRequestID AND r.SyncTypeCode = @SyncTypeCode AND r.QueueId = q.Id);
    DELETE FROM [MELVIVEX].[OutQueuePaymentCommand] WHERE SyncRequestId = @SyncRequestID;
END
GO

-- Melvivex batches are those named MELVIVEX... or VP...
CREATE PROCEDURE [MELVIVEX].[GetCountPaymentCommandsQueue] @SysDbName SYSNAME, @FilterByMelvivexBatchId BIT
AS
BEGIN
    SET NOCOUNT ON;
    SELECT COUNT(DISTINCT s.EntityKey) AS EligibleCount, SUM(s.AppliedAmountFromPayment) AS DollarSum
    FROM [MELVIVEX].[PaymentCommandSource] s
    WHERE @FilterByMelvivexBatchId = 0 OR s.BatchNumber LIKE 'MELVIVEX%' OR s.BatchNumber LIKE 'VP%';
END
GO

-- The payables payment batches holding payments dated no further back than the days allowed.
CREATE PROCEDURE [MELVIVEX].[GetPaymentPaymentBatches]
    @SysDbName SYSNAME, @APINumberOfDaysInPastAllowed INT, @FilterByMelvivexBatchId BIT
AS
BEGIN
    SET NOCOUNT ON;
    SELECT RTRIM(w.BACHNUMB) AS BatchName,
           RTRIM(w.CHEKBKID) AS BankAccountName,
           COUNT(*) AS NumberOfPayments,
           SUM(w.DOCAMNT) AS DollarAmount
    FROM dbo.PM10300 w WITH (NOLOCK)
    WHERE w.DOCDATE >= DATEADD(DAY, -@APINumberOfDaysInPastAllowed, CAST(GETDATE() AS DATE))
      AND (@FilterByMelvivexBatchId = 0 OR w.BACHNUMB LIKE 'MELVIVEX%' OR w.BACHNUMB LIKE 'VP%')
    GROUP BY w.BACHNUMB, w.CHEKBKID;
END
GO

-- Keeps the checksums of the records of one type sent with a request (GPVendor, GPCustomer,
-- GPPayable, GPReceivable, GPCheckbook, GPVendorPayment).
CREATE PROCEDURE [MELVIVEX].[UpsertSyncHash] @SyncRequestId INT, @EntityType NVARCHAR(50)
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @queue SYSNAME, @key SYSNAME, @source SYSNAME;
    SELECT @queue = q, @key = k, @source = s
    FROM (VALUES ('GPVendor', 'OutQueueVendor', 'ERPVendorId', 'VendorSource'),
                 ('GPCustomer', 'OutQueueCustomer', 'ERPCustomerId', 'CustomerSource'),
                 ('GPPayable', 'OutQueueOpenPayable', 'VoucherRefId', 'PayableSource'),
                 ('GPReceivable', 'OutQueueOpenReceivableDetail', 'RefId', 'ReceivableSource'),
                 ('GPCheckbook', 'OutQueueCheckbook', 'ERPBankAccountId', 'CheckbookSource'),
                 ('GPVendorPayment', 'OutQueueVendorPayment', 'RefId', 'VendorPaymentSource')) AS t (e, q, k, s)
    WHERE e = @EntityType;
    IF @queue IS NOT NULL
        EXEC [MELVIVEX].[RecordSyncHash] @queue, @key, @source, @EntityType, @SyncRequestId, NULL;
END
GO

-- The Dynamics GP row of each vendor payment a request sent, with its result.
CREATE PROCEDURE [MELVIVEX].[GetDexterityRowIdsForVendorPayments] @syncRequestId INT
AS
BEGIN
    SET NOCOUNT ON;
    SELECT h.DEX_ROW_ID AS DexterityRowId,
           RTRIM(h.DOCNUMBR) AS ReferenceId,
           ISNULL(MIN(r.Result), 1) AS Result
    FROM [MELVIVEX].[OutQueueVendorPayment] q
    JOIN dbo.PM30200 h WITH (NOLOCK) ON RTRIM(h.VCHRNMBR) = q.RefId AND h.DOCTYPE = 6
    LEFT JOIN [MELVIVEX].[SyncResult] r ON r.SyncRequestId = q.SyncRequestId AND r.QueueId = q.Id
    WHERE q.SyncRequestId = @syncRequestId
    GROUP BY h.DEX_ROW_ID, h.DOCNUMBR;
END
GO

-- The vendor or customer changed last in Dynamics GP.
CREATE PROCEDURE [MELVIVEX].[GetLatestFilterEntityModified] @SyncType NVARCHAR(50)
AS
BEGIN
    SET NOCOUNT ON;
    IF @SyncType LIKE '%Customer%'
        SELECT TOP 1 RTRIM(CUSTNMBR) AS EntityKey, MODIFDT AS ModifiedDate FROM dbo.RM00101 WITH (NOLOCK) ORDER BY MODIFDT DESC;
    ELSE
        SELECT TOP 1 RTRIM(VENDORID) AS EntityKey, MODIFDT AS ModifiedDate FROM dbo.PM00200 WITH (NOLOCK) ORDER BY MODIFDT DESC;
END
GO
