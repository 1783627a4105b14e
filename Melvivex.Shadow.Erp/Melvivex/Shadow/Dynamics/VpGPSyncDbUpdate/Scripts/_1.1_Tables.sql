-- The MELVIVEX tables that the agent's NHibernate maps name, with the columns as mapped,
-- and the tables its procedures keep for themselves.

CREATE TABLE [MELVIVEX].[InQueueOpenPayable] (
    [Id] INT IDENTITY(1,1) NOT NULL,
    [SyncRequestId] INT NULL,
    [MelvivexId] NVARCHAR(255) NULL,
    [PayableDocumentType] INT NULL,
    [DerivedRefId] NVARCHAR(255) NULL,
    [VendorRefId] NVARCHAR(255) NULL,
    [VendorCompanyName] NVARCHAR(255) NULL,
    [DerivedDefaultAddressId] NVARCHAR(255) NULL,
    [DerivedRemitToAddressId] NVARCHAR(255) NULL,
    [DerivedTaxSchedule] NVARCHAR(255) NULL,
    [InvoiceNumber] NVARCHAR(255) NULL,
    [InvoiceDate] DATETIME NULL,
    [DueDate] DATETIME NULL,
    [TotalAmount] DECIMAL(19,5) NULL,
    [CurrencyCode] NVARCHAR(255) NULL,
    [ERPCurrencyCode] NVARCHAR(255) NULL,
    [Description] NVARCHAR(255) NULL,
    [Terms] NVARCHAR(255) NULL,
    [PurchaseOrderNumber] NVARCHAR(255) NULL,
    [SalesOrderNumber] NVARCHAR(255) NULL,
    [ShipToAddressLine1] NVARCHAR(255) NULL,
    [ShipToAddressLine2] NVARCHAR(255) NULL,
    [ShipToAddressLine3] NVARCHAR(255) NULL,
    [ShipToAddressLine4] NVARCHAR(255) NULL,
    [ShipToAddressCity] NVARCHAR(255) NULL,
    [ShipToAddressStateProvince] NVARCHAR(255) NULL,
    [ShipToAddressPostalCode] NVARCHAR(255) NULL,
    [ShipToAddressCountry] NVARCHAR(255) NULL,
    [RemitToAddressContactName] NVARCHAR(255) NULL,
    [RemitToContactPhoneNumber] NVARCHAR(255) NULL,
    [ShippingMethod] NVARCHAR(255) NULL,
    [ShipDate] DATETIME NULL,
    [FreeOnBoardPoint] NVARCHAR(255) NULL,
    [SalesPerson] NVARCHAR(255) NULL,
    [AccountNumber] NVARCHAR(255) NULL,
    [Project] NVARCHAR(255) NULL,
    [AdditionalNotes] NVARCHAR(255) NULL,
    [SubTotal] DECIMAL(19,5) NULL,
    [TaxDate] DATETIME NULL,
    [TaxAmount] DECIMAL(19,5) NULL,
    [ShippingAmount] DECIMAL(19,5) NULL,
    [Charges] DECIMAL(19,5) NULL,
    [TradeDiscountAmount] DECIMAL(19,5) NULL,
    [PrepaidAmount] DECIMAL(19,5) NULL,
    [IsValid] BIT NULL,
    [ReasonInvalid] NVARCHAR(255) NULL,
    [CreatedDate] DATETIME NULL,
    [ModifiedDate] DATETIME NULL,
    CONSTRAINT [PK_InQueueOpenPayable] PRIMARY KEY (Id)
)
GO

CREATE TABLE [MELVIVEX].[FilterSetting] (
    [Id] INT IDENTITY(1,1) NOT NULL,
    [SettingType] INT NULL,
    [SettingValue] BIT NULL,
    [UserId] NVARCHAR(255) NULL,
    [VpUserId] NVARCHAR(255) NULL,
    [ModifiedDate] DATETIME NULL,
    [CreatedDate] DATETIME NULL,
    CONSTRAINT [PK_FilterSetting] PRIMARY KEY (Id)
)
GO

CREATE TABLE [MELVIVEX].[FilterSettingDetail] (
    [Id] INT IDENTITY(1,1) NOT NULL,
    [EntityType] NVARCHAR(255) NULL,
    [EntityKey] NVARCHAR(255) NULL,
    [SyncEnabled] BIT NULL,
    [SyncDocumentsEnabled] BIT NULL,
    [UserId] NVARCHAR(255) NULL,
    [VPUserId] NVARCHAR(255) NULL,
    [CreatedDate] DATETIME NULL,
    [ModifiedDate] DATETIME NULL,
    CONSTRAINT [PK_FilterSettingDetail] PRIMARY KEY (Id)
)
GO

CREATE TABLE [MELVIVEX].[InQueuePayableCheckDetail] (
    [Id] INT IDENTITY(1,1) NOT NULL,
    [SyncRequestId] INT NULL,
    [PaymentStatus] NVARCHAR(255) NULL,
    [ERPVendorId] NVARCHAR(255) NULL,
    [RefId] NVARCHAR(255) NULL,
    [CheckNumber] NVARCHAR(255) NULL,
    [CheckVoucherNumber] NVARCHAR(255) NULL,
    [CheckAmount] DECIMAL(19,5) NULL,
    [BankAccountId] NVARCHAR(255) NULL,
    [BankAccountNumber] NVARCHAR(255) NULL,
    [CheckDate] DATETIME NULL,
    [Comment] NVARCHAR(255) NULL,
    [Currency] NVARCHAR(255) NULL,
    [BatchId] NVARCHAR(255) NULL,
    [LineApplyToVoucher] NVARCHAR(255) NULL,
    [LineApplyToDocumentNumber] NVARCHAR(255) NULL,
    [LineApplyToAmount] DECIMAL(19,5) NULL,
    [LineDiscountTaken] DECIMAL(19,5) NULL,
    [LineDiscountAvailable] DECIMAL(19,5) NULL,
    [LineDocumentAmount] DECIMAL(19,5) NULL,
    [LineDocumentCurrentBalance] DECIMAL(19,5) NULL,
    [LineDocumentType] SMALLINT NULL,
    [LineDocumentDate] DATETIME NULL,
    [Line1099Amount] DECIMAL(19,5) NULL,
    [IsValidRemittance] BIT NULL,
    [ReasonInvalid] NVARCHAR(255) NULL,
    [IsValidPayment] BIT NULL,
    [CreatedDate] DATETIME NULL,
    [ModifiedDate] DATETIME NULL,
    CONSTRAINT [PK_InQueuePayableCheckDetail] PRIMARY KEY (Id)
)
GO

CREATE TABLE [MELVIVEX].[InQueuePaymentFromCustomer] (
    [Id] INT IDENTITY(1,1) NOT NULL,
    [SyncRequestId] INT NULL,
    [MelvivexId] NVARCHAR(255) NULL,
    [CustomerCompanyName] NVARCHAR(255) NULL,
    [CustomerRefId] NVARCHAR(255) NULL,
    [PaymentDate] DATETIME NULL,
    [ReferenceNumber] NVARCHAR(255) NULL,
    [PaymentDocumentNumber] NVARCHAR(255) NULL,
    [PaymentAmount] DECIMAL(19,5) NULL,
    [CurrencyCode] NVARCHAR(255) NULL,
    [BankAccountName] NVARCHAR(255) NULL,
    [BankAccountRefId] NVARCHAR(255) NULL,
    [BankAccountNumber] NVARCHAR(255) NULL,
    [PaymentMethodType] NVARCHAR(255) NULL,
    [RemitInvoiceNumber] NVARCHAR(255) NULL,
    [RemitLinkedInvoiceRefId] NVARCHAR(255) NULL,
    [RemitDerivedInvoiceNumber] NVARCHAR(255) NULL,
    [RemitDerivedInvoiceRefId] NVARCHAR(255) NULL,
    [RemitPaidAmount] DECIMAL(19,5) NULL,
    [RemitDiscountAmount] DECIMAL(19,5) NULL,
    [RemitMemo] NVARCHAR(255) NULL,
    [GPCurrencyId] NVARCHAR(255) NULL,
    [IsValidRemittance] BIT NULL,
    [IsValidPayment] BIT NULL,
    [ReasonInvalid] NVARCHAR(255) NULL,
    [DiscountAvailable] DECIMAL(19,5) NULL,
    [CreatedDate] DATETIME NULL,
    [ModifiedDate] DATETIME NULL,
    CONSTRAINT [PK_InQueuePaymentFromCustomer] PRIMARY KEY (Id)
)
GO

CREATE TABLE [MELVIVEX].[OutQueueCheckbook] (
    [Id] INT IDENTITY(1,1) NOT NULL,
    [SyncRequestId] INT NULL,
    [ERPBankAccountId] NVARCHAR(255) NULL,
    CONSTRAINT [PK_OutQueueCheckbook] PRIMARY KEY (Id)
)
GO

CREATE TABLE [MELVIVEX].[OutQueueCustomer] (
    [Id] INT IDENTITY(1,1) NOT NULL,
    [SyncRequestId] INT NULL,
    [ERPCustomerId] NVARCHAR(255) NULL,
    CONSTRAINT [PK_OutQueueCustomer] PRIMARY KEY (Id)
)
GO

CREATE TABLE [MELVIVEX].[OutQueueOpenPayable] (
    [Id] INT IDENTITY(1,1) NOT NULL,
    [SyncRequestId] INT NULL,
    [VoucherRefId] NVARCHAR(255) NULL,
    CONSTRAINT [PK_OutQueueOpenPayable] PRIMARY KEY (Id)
)
GO

CREATE TABLE [MELVIVEX].[OutQueueOpenReceivableDetail] (
    [Id] INT IDENTITY(1,1) NOT NULL,
    [SyncRequestId] INT NULL,
    [RefId] NVARCHAR(255) NULL,
    [CustomerRefId] NVARCHAR(255) NULL,
    CONSTRAINT [PK_OutQueueOpenReceivableDetail] PRIMARY KEY (Id)
)
GO

CREATE TABLE [MELVIVEX].[OutQueuePaymentCommand] (
    [Id] INT IDENTITY(1,1) NOT NULL,
    [SyncRequestId] INT NULL,
    [AppliedToVoucherNumber] NVARCHAR(255) NULL,
    [AppliedToDocumentType] INT NULL,
    [CheckVoucherNumber] NVARCHAR(255) NULL,
    CONSTRAINT [PK_OutQueuePaymentCommand] PRIMARY KEY (Id)
)
GO

CREATE TABLE [MELVIVEX].[OutQueueVendor] (
    [Id] INT IDENTITY(1,1) NOT NULL,
    [SyncRequestId] INT NULL,
    [ERPVendorId] NVARCHAR(255) NULL,
    CONSTRAINT [PK_OutQueueVendor] PRIMARY KEY (Id)
)
GO

CREATE TABLE [MELVIVEX].[OutQueueVendorPayment] (
    [Id] INT IDENTITY(1,1) NOT NULL,
    [SyncRequestId] INT NULL,
    [RefId] NVARCHAR(255) NULL,
    CONSTRAINT [PK_OutQueueVendorPayment] PRIMARY KEY (Id)
)
GO

CREATE TABLE [MELVIVEX].[SchemaHistory] (
    [Id] INT IDENTITY(1,1) NOT NULL,
    [Version] NVARCHAR(255) NULL,
    [UpdatedBy] NVARCHAR(255) NULL,
    [UpdatedDate] DATETIME NULL DEFAULT GETDATE(),
    CONSTRAINT [PK_SchemaHistory] PRIMARY KEY (Id)
)
GO

CREATE TABLE [MELVIVEX].[SyncAgentVersionHistory] (
    [Id] INT IDENTITY(1,1) NOT NULL,
    [Version] NVARCHAR(255) NULL,
    [UpdatedDate] DATETIME NULL DEFAULT GETDATE(),
    [UpdatedBy] NVARCHAR(255) NULL,
    CONSTRAINT [PK_SyncAgentVersionHistory] PRIMARY KEY (Id)
)
GO

CREATE TABLE [MELVIVEX].[SyncCheckpoint] (
    [Id] INT IDENTITY(1,1) NOT NULL,
    [SyncRequestId] INT NULL,
    [SyncTypeCode] NVARCHAR(255) NULL,
    [CheckpointToken] BIGINT NULL,
    [CreatedDate] DATETIME NULL DEFAULT GETDATE(),
    [ModifiedDate] DATETIME NULL,
    CONSTRAINT [PK_SyncCheckpoint] PRIMARY KEY (Id)
)
GO

CREATE TABLE [MELVIVEX].[SyncRequest] (
    [Id] INT IDENTITY(1,1) NOT NULL,
    [SyncUser] NVARCHAR(255) NULL,
    [SyncOption] INT NULL,
    [SyncBegin] DATETIME NULL,
    [ModifiedDate] DATETIME NULL,
    [SyncFilePath] NVARCHAR(255) NULL,
    [IsCompleted] BIT NULL,
    CONSTRAINT [PK_SyncRequest] PRIMARY KEY (Id)
)
GO

CREATE TABLE [MELVIVEX].[SyncRequestArtifact] (
    [Id] INT IDENTITY(1,1) NOT NULL,
    [SyncRequestId] INT NULL,
    [SyncType] NVARCHAR(255) NULL,
    [Direction] INT NULL,
    [SyncUser] NVARCHAR(255) NULL,
    [MachineName] NVARCHAR(255) NULL,
    [Payload] NVARCHAR(255) NULL,
    [ProcessResult] NVARCHAR(255) NULL,
    [HasData] BIT NULL,
    [HasPayloadError] BIT NULL,
    [HasProcessError] BIT NULL,
    [CreatedDate] DATETIME NULL DEFAULT GETDATE(),
    [ModifiedDate] DATETIME NULL,
    CONSTRAINT [PK_SyncRequestArtifact] PRIMARY KEY (Id)
)
GO

CREATE TABLE [MELVIVEX].[SyncRequestDetail] (
    [Id] INT IDENTITY(1,1) NOT NULL,
    [SyncRequestId] INT NULL,
    [SyncSessionId] INT NULL,
    [CreatedDate] DATETIME NULL DEFAULT GETDATE(),
    [Url] NVARCHAR(255) NULL,
    [RestAPICode] INT NULL,
    [Status] NVARCHAR(255) NULL,
    [ChunkId] INT NULL,
    CONSTRAINT [PK_SyncRequestDetail] PRIMARY KEY (Id)
)
GO

CREATE TABLE [MELVIVEX].[SyncResult] (
    [Id] INT IDENTITY(1,1) NOT NULL,
    [SyncTypeCode] NVARCHAR(255) NULL,
    [SyncRequestId] INT NULL,
    [QueueId] INT NULL,
    [Result] INT NULL,
    [SyncErrorId] INT NULL,
    [CreatedDate] DATETIME NULL DEFAULT GETDATE(),
    CONSTRAINT [PK_SyncResult] PRIMARY KEY (Id)
)
GO

CREATE TABLE [MELVIVEX].[SyncSettingForCompany] (
    [Id] INT IDENTITY(1,1) NOT NULL,
    [Name] NVARCHAR(255) NULL,
    [Value] NVARCHAR(255) NULL,
    [Description] NVARCHAR(255) NULL,
    [ModifiedByVpUserId] NVARCHAR(255) NULL,
    [ModifiedDate] DATETIME NULL,
    [CreatedDate] DATETIME NULL,
    CONSTRAINT [PK_SyncSettingForCompany] PRIMARY KEY (Id)
)
GO

CREATE TABLE [MELVIVEX].[SyncSettingForUser] (
    [Id] INT IDENTITY(1,1) NOT NULL,
    [VpUserId] NVARCHAR(255) NULL,
    [UserId] NVARCHAR(255) NULL,
    [Name] NVARCHAR(255) NULL,
    [Value] NVARCHAR(255) NULL,
    [Description] NVARCHAR(255) NULL,
    [ModifiedDate] DATETIME NULL,
    [CreatedDate] DATETIME NULL,
    CONSTRAINT [PK_SyncSettingForUser] PRIMARY KEY (Id)
)
GO

CREATE TABLE [MELVIVEX].[SyncError] (
    [Id] INT IDENTITY(1,1) NOT NULL,
    [ErrorMessage] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_SyncError] PRIMARY KEY ([Id])
)
GO

CREATE TABLE [MELVIVEX].[SyncSession] (
    [SyncSessionId] INT IDENTITY(1,1) NOT NULL,
    [SyncStart] DATETIME NOT NULL DEFAULT GETDATE(),
    [UserId] NVARCHAR(255) NULL,
    [VpUserId] NVARCHAR(255) NULL,
    [IsLocked] BIT NOT NULL,
    CONSTRAINT [PK_SyncSession] PRIMARY KEY ([SyncSessionId])
)
GO

-- The checksum of each record as last sent to Melvivex; a record is queued again when it changes.
CREATE TABLE [MELVIVEX].[SyncHash] (
    [EntityType] NVARCHAR(50) NOT NULL,
    [EntityKey] NVARCHAR(255) NOT NULL,
    [RowHash] INT NOT NULL,
    [SyncRequestId] INT NOT NULL,
    CONSTRAINT [PK_SyncHash] PRIMARY KEY ([EntityType], [EntityKey])
)
GO

CREATE TABLE [MELVIVEX].[PayableAdditionalNotes] (
    [BatchName] NVARCHAR(15) NOT NULL,
    [VoucherNumber] NVARCHAR(21) NOT NULL,
    [AdditionalNotes] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_PayableAdditionalNotes] PRIMARY KEY ([BatchName], [VoucherNumber])
)
GO
