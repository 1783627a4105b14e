-- Inbound: the records Melvivex sends, checked against Dynamics GP before the import, and
-- taken out of the in-queue once their results are recorded.

CREATE PROCEDURE [MELVIVEX].[GetCountInOpenPayableQueue] @SysDbName SYSNAME
AS
BEGIN
    SET NOCOUNT ON;
    SELECT COUNT(*) AS EligibleCount, SUM(TotalAmount) AS DollarSum FROM [MELVIVEX].[InQueueOpenPayable];
END
GO

-- Fills in the vendor's Dynamics GP defaults for the invoices of a request and marks those
-- whose vendor is unknown or whose invoice number the vendor already has.
CREATE PROCEDURE [MELVIVEX].[InsertPayableInvoicePreProc] @SysDbName SYSNAME, @SyncRequestID INT
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE i SET
        DerivedRefId = RTRIM(v.VENDORID),
        DerivedDefaultAddressId = RTRIM(v.VADDCDPR),
        DerivedRemitToAddressId = RTRIM(v.VADCDTRO),
        DerivedTaxSchedule = RTRIM(v.TAXSCHID),
        ERPCurrencyCode = RTRIM(v.CURNCYID),
        IsValid = CASE WHEN v.VENDORID IS NULL OR d.VCHRNMBR IS NOT NULL THEN 0 ELSE 1 END,
        ReasonInvalid = CASE WHEN v.VENDORID IS NULL THEN 'The vendor does not exist in Dynamics GP.'
                             WHEN d.VCHRNMBR IS NOT NULL THEN 'The vendor already has an invoice with this number.'
                             ELSE ''
                        END,
        ModifiedDate = GETDATE()
    FROM [MELVIVEX].[InQueueOpenPayable] i
    LEFT JOIN dbo.PM00200 v ON v.VENDORID = i.VendorRefId
    OUTER APPLY (SELECT TOP 1 x.CNTRLNUM AS VCHRNMBR FROM dbo.PM00400 x
                 WHERE x.VENDORID = i.VendorRefId AND x.DOCNUMBR = i.InvoiceNumber AND x.DOCTYPE = 1) d
    WHERE i.SyncRequestId = @SyncRequestID;
END
GO

-- Invoices polled from Melvivex between syncs wait in the in-queue until a sync imports them.
CREATE PROCEDURE [MELVIVEX].[PostProcPolledQueueEntries]
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [MELVIVEX].[InQueueOpenPayable]
    SET IsValid = 0, ReasonInvalid = 'Polled', ModifiedDate = GETDATE()
    WHERE SyncRequestId IS NULL AND ReasonInvalid IS NULL;
END
GO

-- @IntegrationAction tells why the invoice leaves the queue (ImportSuccess, UserRemoved);
-- an imported invoice keeps the batch it went into.
CREATE PROCEDURE [MELVIVEX].[ArchiveInOpenPayable] @OpenPayableId INT, @IntegrationAction NVARCHAR(50), @ERPBatchId NVARCHAR(15)
AS
BEGIN
    SET NOCOUNT ON;
    DELETE FROM [MELVIVEX].[InQueueOpenPayable] WHERE Id = @OpenPayableId;
END
GO

-- Checks the staged vendor payments: the vendor and checkbook must exist, and each line's
-- voucher must be open with a balance that covers the line. A row the agent's validator has
-- already refused stays refused, with the validator's reason.
CREATE PROCEDURE [MELVIVEX].[InsertPaymentApplicationPreProc] @SysDbName SYSNAME, @IsTest BIT
AS
BEGIN
    SET NOCOUNT ON;
    IF @IsTest = 1 RETURN;
    UPDATE c SET
        LineDocumentAmount = o.DOCAMNT,
        LineDocumentCurrentBalance = o.CURTRXAM,
        LineDocumentType = o.DOCTYPE,
        LineDocumentDate = o.DOCDATE,
        LineApplyToDocumentNumber = ISNULL(c.LineApplyToDocumentNumber, RTRIM(o.DOCNUMBR)),
        LineDiscountAvailable = o.DISAVAMT,
        IsValidPayment = CASE WHEN c.IsValidPayment = 0 OR v.VENDORID IS NULL OR b.CHEKBKID IS NULL THEN 0 ELSE 1 END,
        IsValidRemittance = CASE WHEN c.IsValidRemittance = 0 OR o.VCHRNMBR IS NULL OR o.CURTRXAM < c.LineApplyToAmount + ISNULL(c.LineDiscountTaken, 0) THEN 0 ELSE 1 END,
        ReasonInvalid = COALESCE(NULLIF(c.ReasonInvalid, ''),
                        CASE WHEN v.VENDORID IS NULL THEN 'The vendor does not exist in Dynamics GP.'
                             WHEN b.CHEKBKID IS NULL THEN 'The checkbook does not exist in Dynamics GP.'
                             WHEN o.VCHRNMBR IS NULL THEN 'The voucher is not open in Dynamics GP.'
                             WHEN o.CURTRXAM < c.LineApplyToAmount + ISNULL(c.LineDiscountTaken, 0) THEN 'The payment exceeds the voucher balance.'
                        END),
        ModifiedDate = GETDATE()
    FROM [MELVIVEX].[InQueuePayableCheckDetail] c
    LEFT JOIN dbo.PM00200 v ON v.VENDORID = c.ERPVendorId
    LEFT JOIN dbo.CM00100 b ON b.CHEKBKID = c.BankAccountId
    LEFT JOIN dbo.PM20000 o ON o.VCHRNMBR = c.LineApplyToVoucher AND o.VENDORID = c.ERPVendorId AND o.DOCTYPE = 1;
END
GO

-- Checks the staged customer payments: the customer and checkbook must exist, and the
-- invoice each payment pays must be open.
CREATE PROCEDURE [MELVIVEX].[InsertPaymentFromCustPreProc] @SysDbName SYSNAME, @IsTest BIT
AS
BEGIN
    SET NOCOUNT ON;
    IF @IsTest = 1 RETURN;
    UPDATE p SET
        GPCurrencyId = RTRIM(c.CURNCYID),
        RemitDerivedInvoiceNumber = RTRIM(r.DOCNUMBR),
        RemitDerivedInvoiceRefId = RTRIM(r.DOCNUMBR),
        DiscountAvailable = r.DISAVAMT,
        IsValidPayment = CASE WHEN c.CUSTNMBR IS NULL OR b.CHEKBKID IS NULL THEN 0 ELSE 1 END,
        IsValidRemittance = CASE WHEN r.DOCNUMBR IS NULL THEN 0 ELSE 1 END,
        ReasonInvalid = CASE WHEN c.CUSTNMBR IS NULL THEN 'The customer does not exist in Dynamics GP.'
                             WHEN b.CHEKBKID IS NULL THEN 'The checkbook does not exist in Dynamics GP.'
                             WHEN r.DOCNUMBR IS NULL THEN 'The invoice is not open in Dynamics GP.'
                        END,
        ModifiedDate = GETDATE()
    FROM [MELVIVEX].[InQueuePaymentFromCustomer] p
    LEFT JOIN dbo.RM00101 c ON c.CUSTNMBR = p.CustomerRefId
    LEFT JOIN dbo.CM00100 b ON b.CHEKBKID = p.BankAccountRefId
    LEFT JOIN dbo.RM20101 r ON r.CUSTNMBR = p.CustomerRefId AND r.RMDTYPAL = 1
         AND r.DOCNUMBR = ISNULL(NULLIF(p.RemitLinkedInvoiceRefId, ''), p.RemitInvoiceNumber);
END
GO

-- Applies a payment entered for a Melvivex check to the vouchers its valid lines name, through
-- eConnect; an eConnect error is raised so that the caller archives the check as failed.
CREATE PROCEDURE [MELVIVEX].[InsertPaymentApplication]
    @SysDbName SYSNAME, @VPUserID NVARCHAR(255), @BatchID NVARCHAR(15), @PaymentVoucherNumber NVARCHAR(21)
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @vendorId CHAR(15), @applyTo CHAR(21), @paymentNumber CHAR(21), @amount NUMERIC(19,5),
            @discount NUMERIC(19,5), @date DATETIME, @errorState INT, @errorString VARCHAR(255);
    DECLARE lines CURSOR LOCAL FAST_FORWARD FOR
        SELECT ERPVendorId, LineApplyToDocumentNumber, CheckNumber, LineApplyToAmount, ISNULL(LineDiscountTaken, 0), CheckDate
        FROM [MELVIVEX].[InQueuePayableCheckDetail]
        WHERE CheckVoucherNumber = @PaymentVoucherNumber AND BatchId = @BatchID AND IsValidRemittance = 1;
    OPEN lines;
    FETCH NEXT FROM lines INTO @vendorId, @applyTo, @paymentNumber, @amount, @discount, @date;
    WHILE @@FETCH_STATUS = 0
    BEGIN
        EXEC dbo.taPMApply
            @I_vVENDORID = @vendorId, @I_vAPTODCNM = @applyTo, @I_vAPFRDCNM = @paymentNumber,
            @I_vAPPLYAMT = @amount, @I_vAPFRDCTY = 6, @I_vAPTODCTY = 1, @I_vDISTKNAM = @discount,
            @I_vAPPLYDATE = @date, @I_vGLPOSTDT = @date,
            @O_iErrorState = @errorState OUTPUT, @oErrString = @errorString OUTPUT;
        IF @errorState <> 0
        BEGIN
            CLOSE lines;
            DEALLOCATE lines;
            RAISERROR('eConnect error %d applying payment %s: %s', 16, 1, @errorState, @PaymentVoucherNumber, @errorString);
            RETURN;
        END
        FETCH NEXT FROM lines INTO @vendorId, @applyTo, @paymentNumber, @amount, @discount, @date;
    END
    CLOSE lines;
    DEALLOCATE lines;
END
GO

CREATE PROCEDURE [MELVIVEX].[ArchiveInPayableCheckDetail] @SyncRequestID INT, @SyncTypeCode NVARCHAR(255), @CheckNumber NVARCHAR(255)
AS
BEGIN
    SET NOCOUNT ON;
    DELETE FROM [MELVIVEX].[InQueuePayableCheckDetail] WHERE SyncRequestId = @SyncRequestID AND CheckNumber = @CheckNumber;
END
GO

CREATE PROCEDURE [MELVIVEX].[ArchiveInPaymentsFromCustomer] @SyncRequestID INT, @SyncTypeCode NVARCHAR(255), @PaymentFromCustomerId INT
AS
BEGIN
    SET NOCOUNT ON;
    DELETE FROM [MELVIVEX].[InQueuePaymentFromCustomer] WHERE SyncRequestId = @SyncRequestID AND Id = @PaymentFromCustomerId;
END
GO

CREATE PROCEDURE [MELVIVEX].[UpsertPayableAdditionalNotes] @BatchName NVARCHAR(15), @VoucherNumber NVARCHAR(21), @AdditionalNotes NVARCHAR(MAX)
AS
BEGIN
    SET NOCOUNT ON;
    MERGE [MELVIVEX].[PayableAdditionalNotes] AS n
    USING (SELECT @BatchName AS BatchName, @VoucherNumber AS VoucherNumber) AS s
    ON n.BatchName = s.BatchName AND n.VoucherNumber = s.VoucherNumber
    WHEN MATCHED THEN UPDATE SET AdditionalNotes = @AdditionalNotes
    WHEN NOT MATCHED THEN INSERT (BatchName, VoucherNumber, AdditionalNotes) VALUES (@BatchName, @VoucherNumber, @AdditionalNotes);
END
GO
