-- Objects of the club database that the code uses and no persistent class makes. Runs again without harm.

-- ReceiptNumbers: the number given to each payment when its receipt is issued.
IF OBJECT_ID(N'dbo.tblReceiptNumber', N'U') IS NULL
    CREATE TABLE [dbo].[tblReceiptNumber] (
        [TransactionId] INT NOT NULL PRIMARY KEY,
        [Number] INT NOT NULL);
GO

-- TransactorCore.DisplayName, calculated by the database: a firm's name, or a person's last and first name.
IF COL_LENGTH(N'dbo.tblTransactor', N'DisplayName') IS NULL
    ALTER TABLE [dbo].[tblTransactor]
    ADD [DisplayName] AS (COALESCE([Name], LTRIM(RTRIM(COALESCE([LastName], N'') + N' ' + COALESCE([FirstName], N'')))));
GO

-- MemberAnonymiser.Anonymise: replaces the personal data of a former member and of his children; the financial
-- records stay. Answers MemberAnonymiser.Result: 0 done, 1 not a former member, 2 already done.
CREATE OR ALTER PROCEDURE [dbo].[AnonymiseMember]
    @TransactorId INT,
    @AnonymousName NVARCHAR(100),
    @AnonymousChild NVARCHAR(100),
    @UserId INT
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @left DATETIME, @anonymised DATETIME, @member INT = 0;
    SELECT @member = 1, @left = t.[UnRegisterDate], @anonymised = t.[Anonymised]
    FROM [dbo].[tblTransactor] t
    JOIN [dbo].[XPObjectType] o ON o.[OID] = t.[ObjectType] AND o.[TypeName] = N'MelsaTor.Core.Entities.Transactors.Member'
    WHERE t.[TransactorId] = @TransactorId;
    IF @anonymised IS NOT NULL
    BEGIN
        SELECT 2;
        RETURN;
    END
    IF @member = 0 OR @left IS NULL OR @left > GETDATE()
    BEGIN
        SELECT 1;
        RETURN;
    END
    BEGIN TRANSACTION;
    UPDATE [dbo].[tblTransactor]
    SET [LastName] = @AnonymousName, [FirstName] = NULL, [FatherName] = NULL, [MotherName] = NULL, [SpouseName] = NULL,
        [IDNumber] = NULL, [AMKA] = NULL, [CitizenId] = NULL, [TaxNumber] = NULL, [TaxOffice] = NULL, [DateOfBirth] = NULL,
        [BirthPlace] = NULL, [Email] = NULL, [Mobile] = NULL, [Phone] = NULL, [WorkPhone] = NULL, [Address] = NULL,
        [Area] = NULL, [PostCode] = NULL, [City] = NULL, [Notes] = NULL, [BankAccountNumber] = NULL,
        [Anonymised] = GETDATE(), [DateLastModified] = GETDATE(), [UserLastModifiedId] = @UserId
    WHERE [TransactorId] = @TransactorId;
    UPDATE [dbo].[tblTransactor]
    SET [LastName] = @AnonymousChild, [FirstName] = NULL, [FatherName] = NULL, [MotherName] = NULL, [IDNumber] = NULL,
        [AMKA] = NULL, [CitizenId] = NULL, [TaxNumber] = NULL, [DateOfBirth] = NULL, [BirthPlace] = NULL, [Email] = NULL,
        [Mobile] = NULL, [Phone] = NULL, [Address] = NULL, [Notes] = NULL,
        [DateLastModified] = GETDATE(), [UserLastModifiedId] = @UserId
    WHERE [ParentId] = @TransactorId;
    COMMIT TRANSACTION;
    SELECT 0;
END
GO

-- OnlineVouchers.Use: records a printed voucher as used in the web store, with the checks of Voucher.GetUsageError,
-- in the store's open packet (a new one when it has none). Answers OnlineVoucherResult, the packet and its number,
-- and the highest amount the voucher allows.
CREATE OR ALTER PROCEDURE [dbo].[UseVoucherOnline]
    @VoucherId INT,
    @StoreId INT,
    @AmountUsed DECIMAL(28, 8),
    @InvoiceNo NVARCHAR(100),
    @DateUsed DATETIME,
    @UserId INT
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @status INT, @issued DATETIME, @expires DATETIME, @amount DECIMAL(28, 8), @max DECIMAL(28, 8), @result INT,
        @store INT = 0, @packet INT, @packetNo INT;
    SELECT @status = v.[Status], @issued = v.[DateIssued], @expires = v.[ExpirationDate], @amount = v.[AmountIssued]
    FROM [dbo].[tblVoucher] v WHERE v.[VoucherId] = @VoucherId;
    SELECT @max = ROUND(@amount * (1 + ISNULL((SELECT MIN(c.[VoucherOverspendPercent]) FROM [dbo].[tblCustomer] c), 0) / 100), 2);
    SELECT @store = 1 FROM [dbo].[tblTransactor] t
    JOIN [dbo].[XPObjectType] o ON o.[OID] = t.[ObjectType] AND o.[TypeName] = N'MelsaTor.Core.Entities.Transactors.Transactor'
    WHERE t.[TransactorId] = @StoreId;
    SET @result = CASE
        WHEN @status IS NULL THEN 1
        WHEN @status = 3 OR @status = 4 THEN 3
        WHEN @status <> 2 THEN 2
        WHEN @AmountUsed <= 0 THEN 4
        WHEN @AmountUsed > @max THEN 5
        WHEN @expires > '1753-01-01' AND CONVERT(DATE, @DateUsed) > CONVERT(DATE, @expires) THEN 6
        WHEN CONVERT(DATE, @DateUsed) < CONVERT(DATE, @issued) THEN 7
        WHEN NOT EXISTS (SELECT 1 FROM [dbo].[tblMemberVoucherInstallmentDefinition] d
                         WHERE d.[MinAmount] <= @AmountUsed AND d.[MaxAmount] >= @AmountUsed) THEN 8
        WHEN @store = 0 THEN 9
        ELSE 0 END;
    IF @result <> 0
    BEGIN
        SELECT @result, NULL, NULL, @max;
        RETURN;
    END
    BEGIN TRANSACTION;
    SELECT @packet = MIN(p.[VoucherPacketId]) FROM [dbo].[tblVoucherPacket] p WITH (UPDLOCK, HOLDLOCK)
    WHERE p.[TransactorId] = @StoreId AND p.[Status] = 0
      AND NOT EXISTS (SELECT 1 FROM [dbo].[tblInstallment] i WHERE i.[VoucherPacketId] = p.[VoucherPacketId]);
    IF @packet IS NULL
    BEGIN
        SET @packetNo = (SELECT ISNULL(MAX([RegCode]), 0) + 1 FROM [dbo].[tblVoucherPacket] WITH (UPDLOCK, HOLDLOCK));
        INSERT INTO [dbo].[tblVoucherPacket] ([RowGuid], [RegCode], [TransactorId], [DateReturned], [Status], [DateCreated], [UserCreatedId])
        VALUES (NEWID(), @packetNo, @StoreId, @DateUsed, 0, GETDATE(), @UserId);
        SET @packet = SCOPE_IDENTITY();
    END
    UPDATE [dbo].[tblVoucher]
    SET [Status] = 3, [DateUsed] = @DateUsed, [AmountUsed] = @AmountUsed, [InvoiceNo] = @InvoiceNo, [VoucherPacketId] = @packet,
        [DateLastModified] = GETDATE(), [UserLastModifiedId] = @UserId
    WHERE [VoucherId] = @VoucherId;
    COMMIT TRANSACTION;
    SELECT 0, @packet, (SELECT [RegCode] FROM [dbo].[tblVoucherPacket] WHERE [VoucherPacketId] = @packet), @max;
END
