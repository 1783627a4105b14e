-- The Dynamics GP records the agent sends to Melvivex, one view per record type, with the
-- columns named as the agent's result classes name them. EntityKey is the key the out queue
-- holds; RowHash changes when anything sent changes.

CREATE VIEW [MELVIVEX].[VendorSource] AS
SELECT RTRIM(v.VENDORID) AS EntityKey,
       RTRIM(v.VENDORID) AS RefId,
       RTRIM(v.VENDNAME) AS Name,
       RTRIM(v.VNDCHKNM) AS PrintOnCheckAs,
       RTRIM(v.ADDRESS1) AS AddressLine1,
       RTRIM(v.ADDRESS2) AS AddressLine2,
       RTRIM(v.ADDRESS3) AS AddressLine3,
       RTRIM(v.CITY) AS City,
       RTRIM(v.STATE) AS StateProvince,
       RTRIM(v.ZIPCODE) AS PostalCode,
       RTRIM(v.COUNTRY) AS Country,
       RTRIM(v.VNDCNTCT) AS FullContactName,
       RTRIM(v.PHNUMBR1) AS PhoneNumber1,
       CAST(CAST(e.EmailToAddress AS VARCHAR(MAX)) AS NVARCHAR(255)) AS EmailAddressToParse,
       CAST(v.HOLD AS TINYINT) AS IsBlocked,
       v.CREATDDT AS CreatedDate,
       v.MODIFDT AS ModifiedDate,
       CHECKSUM(v.VENDNAME, v.VNDCHKNM, v.ADDRESS1, v.ADDRESS2, v.ADDRESS3, v.CITY, v.STATE, v.ZIPCODE,
                v.COUNTRY, v.VNDCNTCT, v.PHNUMBR1, CAST(e.EmailToAddress AS VARCHAR(MAX)), v.HOLD) AS RowHash
FROM dbo.PM00200 v WITH (NOLOCK)
LEFT JOIN dbo.SY01200 e WITH (NOLOCK) ON e.Master_Type = 'VEN' AND e.Master_ID = v.VENDORID AND e.ADRSCODE = v.VADDCDPR
WHERE v.VENDSTTS = 1
  AND NOT EXISTS (SELECT 1 FROM MELVIVEX.FilterSettingDetail f WHERE f.EntityType = 'Vendors' AND f.EntityKey = RTRIM(v.VENDORID) AND f.SyncEnabled = 0)
GO

CREATE VIEW [MELVIVEX].[CustomerSource] AS
SELECT RTRIM(c.CUSTNMBR) AS EntityKey,
       RTRIM(c.CUSTNMBR) AS RefId,
       RTRIM(c.CUSTNAME) AS Name,
       RTRIM(c.STMTNAME) AS StatementName,
       RTRIM(c.CNTCPRSN) AS FullContactName,
       RTRIM(c.ADDRESS1) AS AddressLine1,
       RTRIM(c.ADDRESS2) AS AddressLine2,
       RTRIM(c.ADDRESS3) AS AddressLine3,
       RTRIM(c.CITY) AS City,
       RTRIM(c.STATE) AS StateProvince,
       RTRIM(c.ZIP) AS PostalCode,
       RTRIM(c.COUNTRY) AS Country,
       RTRIM(c.PHONE1) AS Phone1,
       CAST(CAST(e.EmailToAddress AS VARCHAR(MAX)) AS NVARCHAR(255)) AS EmailAddressToParse,
       CAST(c.HOLD AS TINYINT) AS IsBlocked,
       RTRIM(c.CPRCSTNM) AS ParentCustomerId,
       c.CREATDDT AS CreatedDate,
       c.MODIFDT AS ModifiedDate,
       CHECKSUM(c.CUSTNAME, c.STMTNAME, c.CNTCPRSN, c.ADDRESS1, c.ADDRESS2, c.ADDRESS3, c.CITY, c.STATE,
                c.ZIP, c.COUNTRY, c.PHONE1, CAST(e.EmailToAddress AS VARCHAR(MAX)), c.HOLD, c.CPRCSTNM) AS RowHash
FROM dbo.RM00101 c WITH (NOLOCK)
LEFT JOIN dbo.SY01200 e WITH (NOLOCK) ON e.Master_Type = 'CUS' AND e.Master_ID = c.CUSTNMBR AND e.ADRSCODE = c.ADRSCODE
WHERE c.INACTIVE = 0
  AND NOT EXISTS (SELECT 1 FROM MELVIVEX.FilterSettingDetail f WHERE f.EntityType = 'Customers' AND f.EntityKey = RTRIM(c.CUSTNMBR) AND f.SyncEnabled = 0)
GO

-- A voucher's reference is its document type then its number, as the payment commands' remittance
-- names it (ReadFromPaymentCommandMapper) and the vendor payments' remittance returns it.
CREATE VIEW [MELVIVEX].[PayableSource] AS
SELECT RTRIM(p.VCHRNMBR) AS EntityKey,
       CAST(p.DOCTYPE AS NVARCHAR(5)) + RTRIM(p.VCHRNMBR) AS VoucherRefId,
       RTRIM(p.DOCNUMBR) AS VendInvoiceNumber,
       RTRIM(p.VENDORID) AS Payee,
       RTRIM(v.VENDNAME) AS VendorCompanyName,
       CAST(CAST(e.EmailToAddress AS VARCHAR(MAX)) AS NVARCHAR(255)) AS EmailAddressToParse,
       p.DOCAMNT AS Amount,
       p.CURTRXAM AS Balance,
       RTRIM(p.CURNCYID) AS CurrencyCode,
       p.DOCDATE AS InvoiceDate,
       p.DUEDATE AS DueDate,
       CAST(p.VOIDED AS BIT) AS IsVoided,
       CAST(p.HOLD AS TINYINT) AS IsBlocked,
       p.MODIFDT AS ModifiedDate,
       CHECKSUM(p.DOCNUMBR, p.VENDORID, p.DOCAMNT, p.CURTRXAM, p.CURNCYID, p.DOCDATE, p.DUEDATE, p.VOIDED, p.HOLD) AS RowHash
FROM dbo.PM20000 p WITH (NOLOCK)
JOIN dbo.PM00200 v WITH (NOLOCK) ON v.VENDORID = p.VENDORID
LEFT JOIN dbo.SY01200 e WITH (NOLOCK) ON e.Master_Type = 'VEN' AND e.Master_ID = v.VENDORID AND e.ADRSCODE = v.VADDCDPR
WHERE p.DOCTYPE = 1
  AND NOT EXISTS (SELECT 1 FROM MELVIVEX.FilterSettingDetail f WHERE f.EntityType = 'Vendors' AND f.EntityKey = RTRIM(p.VENDORID) AND (f.SyncEnabled = 0 OR f.SyncDocumentsEnabled = 0))
GO

CREATE VIEW [MELVIVEX].[ReceivableSource] AS
SELECT RTRIM(r.DOCNUMBR) AS EntityKey,
       RTRIM(r.DOCNUMBR) AS RefId,
       RTRIM(r.CUSTNMBR) AS CustomerRefId,
       RTRIM(c.CUSTNAME) AS CustomerCompanyName,
       RTRIM(r.DOCNUMBR) AS InvoiceNumber,
       r.DOCDATE AS InvoiceDate,
       r.DUEDATE AS DueDate,
       r.ORTRXAMT AS TotalAmount,
       r.CURTRXAM AS Balance,
       RTRIM(r.CURNCYID) AS CurrencyCode,
       RTRIM(r.TRXDSCRN) AS Description,
       CAST(CAST(e.EmailToAddress AS VARCHAR(MAX)) AS NVARCHAR(255)) AS CustomerEmailAddress,
       RTRIM(r.CSPORNBR) AS PurchaseOrderNumber,
       RTRIM(c.ADDRESS1) AS BillToAddressLine1,
       RTRIM(c.ADDRESS2) AS BillToAddressLine2,
       RTRIM(c.ADDRESS3) AS BillToAddressLine3,
       RTRIM(c.CITY) AS BillToAddressCity,
       RTRIM(c.STATE) AS BillToAddressStateProvince,
       RTRIM(c.ZIP) AS BillToAddressPostalCode,
       RTRIM(c.COUNTRY) AS BillToAddressCountry,
       RTRIM(c.CNTCPRSN) AS BillToAddressContactName,
       RTRIM(c.PHONE1) AS BillToContactPhoneNumber,
       r.POSTDATE AS CreatedDate,
       r.LSTEDTDT AS ModifiedDate,
       CHECKSUM(r.CUSTNMBR, r.DOCDATE, r.DUEDATE, r.ORTRXAMT, r.CURTRXAM, r.CURNCYID, r.TRXDSCRN, r.CSPORNBR,
                CAST(e.EmailToAddress AS VARCHAR(MAX))) AS RowHash
FROM dbo.RM20101 r WITH (NOLOCK)
JOIN dbo.RM00101 c WITH (NOLOCK) ON c.CUSTNMBR = r.CUSTNMBR
LEFT JOIN dbo.SY01200 e WITH (NOLOCK) ON e.Master_Type = 'CUS' AND e.Master_ID = c.CUSTNMBR AND e.ADRSCODE = c.ADRSCODE
WHERE r.RMDTYPAL = 1 AND r.VOIDSTTS = 0
  AND NOT EXISTS (SELECT 1 FROM MELVIVEX.FilterSettingDetail f WHERE f.EntityType = 'Customers' AND f.EntityKey = RTRIM(r.CUSTNMBR) AND (f.SyncEnabled = 0 OR f.SyncDocumentsEnabled = 0))
GO

CREATE VIEW [MELVIVEX].[CheckbookSource] AS
SELECT RTRIM(b.CHEKBKID) AS EntityKey,
       RTRIM(b.CHEKBKID) AS CheckbookId,
       RTRIM(b.DSCRIPTN) AS Name,
       RTRIM(b.CURNCYID) AS DefaultCurrency,
       RTRIM(b.NXTCHNUM) AS NextCheckNumber,
       RTRIM(k.TRNSTNBR) AS BankRoutingNumber,
       RTRIM(b.BNKACTNM) AS BankAccountNumber,
       RTRIM(k.ADDRESS1) AS BankAddressLine1,
       RTRIM(k.ADDRESS2) AS BankAddressLine2,
       RTRIM(k.ADDRESS3) AS BankAddressLine3,
       RTRIM(k.CITY) AS BankCity,
       RTRIM(k.STATE) AS BankState,
       RTRIM(k.ZIPCODE) AS BankPostalCode,
       RTRIM(k.COUNTRY) AS BankCountryCode,
       RTRIM(b.CHEKBKID) AS AccountingPackageId,
       b.CREATDDT AS CreatedDate,
       b.MODIFDT AS ModifiedDate,
       CHECKSUM(b.DSCRIPTN, b.CURNCYID, b.NXTCHNUM, b.BNKACTNM, k.TRNSTNBR, k.ADDRESS1, k.ADDRESS2, k.ADDRESS3,
                k.CITY, k.STATE, k.ZIPCODE, k.COUNTRY) AS RowHash
FROM dbo.CM00100 b WITH (NOLOCK)
LEFT JOIN dbo.SY04100 k WITH (NOLOCK) ON k.BANKID = b.BANKID
WHERE b.INACTIVE = 0
GO

-- One row per invoice a payment applies to.
CREATE VIEW [MELVIVEX].[VendorPaymentSource] AS
SELECT RTRIM(h.VCHRNMBR) AS EntityKey,
       RTRIM(h.VCHRNMBR) AS RefId,
       RTRIM(h.DOCNUMBR) AS ReferenceNumber,
       RTRIM(h.VENDORID) AS VendorRefId,
       RTRIM(v.VENDNAME) AS VendorCompanyName,
       RTRIM(v.VNDCHKNM) AS PayToTheOrderOf,
       h.DOCDATE AS PaymentDate,
       h.DOCAMNT AS Amount,
       RTRIM(h.CURNCYID) AS CurrencyCode,
       CAST(h.VOIDED AS BIT) AS MarkedAsVoid,
       CASE h.PYENTTYP WHEN 0 THEN 'Check' WHEN 1 THEN 'Cash' WHEN 2 THEN 'CreditCard' ELSE 'EFT' END AS PaymentMethodType,
       RTRIM(h.CHEKBKID) AS PaymentMethodName,
       RTRIM(a.APTVCHNM) AS RemittanceRefId,
       RTRIM(a.APTODCNM) AS RemittanceInvoiceNumber,
       RTRIM(a.VCHRNMBR) AS RemittanceFromVoucherNumber,
       RTRIM(a.DOCNUMBR) AS RemittanceFromDocumentNumber,
       CAST(a.APTODCTY AS INT) AS RemittanceFromDocumentType,
       a.APTODCDT AS RemittanceFromDocumentDate,
       a.APPLDAMT AS RemittancePaidAmount,
       a.DISTKNAM AS RemittanceDiscountAmount,
       a.APPLDAMT + a.DISTKNAM AS RemittanceGrossAmount,
       RTRIM(h.TRXDSCRN) AS RemittanceMemo,
       h.MODIFDT AS ModifiedDate,
       CHECKSUM(h.DOCNUMBR, h.DOCAMNT, h.VOIDED, a.APTVCHNM, a.APPLDAMT, a.DISTKNAM) AS RowHash
FROM dbo.PM30200 h WITH (NOLOCK)
JOIN dbo.PM00200 v WITH (NOLOCK) ON v.VENDORID = h.VENDORID
LEFT JOIN dbo.PM30300 a WITH (NOLOCK) ON a.VCHRNMBR = h.VCHRNMBR AND a.DOCTYPE = h.DOCTYPE
WHERE h.DOCTYPE = 6
GO

-- Payments entered in Dynamics GP payment batches, to be paid through Melvivex.
CREATE VIEW [MELVIVEX].[PaymentCommandSource] AS
SELECT RTRIM(w.PMNTNMBR) AS EntityKey,
       w.DEX_ROW_ID AS CheckDexRowId,
       RTRIM(w.VENDORID) AS ERPVendorId,
       RTRIM(v.VENDNAME) AS VendorName,
       RTRIM(v.VNDCHKNM) AS PayToTheOrderOf,
       RTRIM(ad.ADDRESS1) AS AddressLine1,
       RTRIM(ad.ADDRESS2) AS AddressLine2,
       RTRIM(ad.CITY) AS AddressCity,
       RTRIM(ad.STATE) AS AddressState,
       RTRIM(ad.ZIPCODE) AS AddressPostalCode,
       RTRIM(ad.COUNTRY) AS AddressCountry,
       CAST(CAST(e.EmailToAddress AS VARCHAR(MAX)) AS NVARCHAR(255)) AS VendorEmail,
       RTRIM(w.CHEKBKID) AS CheckbookId,
       RTRIM(k.TRNSTNBR) AS BankRoutingNumber,
       RTRIM(b.BNKACTNM) AS BankAccountNumber,
       RTRIM(w.BACHNUMB) AS BatchNumber,
       RTRIM(w.DOCNUMBR) AS CheckNumber,
       RTRIM(w.PMNTNMBR) AS CheckVoucherNumber,
       CAST(w.DOCDATE AS DATETIME2) AS CheckDate,
       RTRIM(w.CURNCYID) AS CurrencyCode,
       w.DOCAMNT AS CheckAmount,
       RTRIM(w.TRXDSCRN) AS CheckComment,
       RTRIM(a.APTVCHNM) AS AppliedToVoucherNumber,
       RTRIM(a.APTODCNM) AS AppliedToDocumentNumber,
       CAST(a.APTODCTY AS INT) AS AppliedToDocumentType,
       CAST(a.APTODCDT AS DATETIME2) AS AppliedToDocumentDate,
       RTRIM(i.TRXDSCRN) AS AppliedToDescription,
       a.DISTKNAM AS DiscountTakenAmount,
       a.APPLDAMT + a.DISTKNAM AS TotalAppliedAmount,
       a.APPLDAMT AS AppliedAmountFromPayment,
       RTRIM(w.PMNTNMBR) AS AppliedFromVoucherNumber,
       RTRIM(w.DOCNUMBR) AS AppliedFromDocumentNumber,
       6 AS AppliedFromDocumentType,
       CAST(w.DOCDATE AS DATETIME2) AS AppliedFromDocumentDate,
       w.CREATDDT AS CreatedDate,
       w.MODIFDT AS ModifiedDate
FROM dbo.PM10300 w WITH (NOLOCK)
JOIN dbo.PM00200 v WITH (NOLOCK) ON v.VENDORID = w.VENDORID
LEFT JOIN dbo.PM00300 ad WITH (NOLOCK) ON ad.VENDORID = v.VENDORID AND ad.ADRSCODE = v.VADCDTRO
LEFT JOIN dbo.SY01200 e WITH (NOLOCK) ON e.Master_Type = 'VEN' AND e.Master_ID = v.VENDORID AND e.ADRSCODE = v.VADDCDPR
LEFT JOIN dbo.CM00100 b WITH (NOLOCK) ON b.CHEKBKID = w.CHEKBKID
LEFT JOIN dbo.SY04100 k WITH (NOLOCK) ON k.BANKID = b.BANKID
LEFT JOIN dbo.PM10200 a WITH (NOLOCK) ON a.VENDORID = w.VENDORID AND a.VCHRNMBR = w.PMNTNMBR AND a.DOCTYPE = 6
LEFT JOIN dbo.PM20000 i WITH (NOLOCK) ON i.VCHRNMBR = a.APTVCHNM AND i.DOCTYPE = a.APTODCTY
GO
