/*
 * Converts data-access rows into the request objects of the Xml namespace that drive imports, and
 * pairs import responses back to the entities that were sent. Simple record types map one to one.
 * Receivables and payments arrive as flattened rows, several per document, and are regrouped into
 * a header with nested lines or remittances. The grouped mappers trim string keys, so rows that
 * differ only in surrounding whitespace merge. Paired Specified flags are set beside optional
 * values, by the usual XML-serializer convention, to decide whether each value is written. No
 * state is shared between calls.
 */
using System.Collections.Generic;
using System.Linq;

using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Edge.DataAccess;
using Melvivex.Shadow.Edge.Xml;

namespace Melvivex.Shadow.Edge.Extensions
{
    /// <summary>
    /// Stateless extension methods. Each one reads only its arguments and builds new objects, so
    /// calls can happen in any order.
    /// </summary>
    public static class ImportEntityExtensions
    {
        /// <summary>
        /// Builds one failure entry per sent entity, with error messages taken from the response
        /// record whose refId equals the entity's RefId. If several records share a refId, the
        /// first one wins. An entity with no matching record, or a null responseRecords, gets null
        /// ErrorMessages. ToList runs the query at once, and responseRecords is scanned again for
        /// each entity.
        /// </summary>
        public static List<ImportFailedEntity> ToImportFailedEntities(this IEnumerable<ImportEntityBase> entities,
            IEnumerable<responseRecordsRecord> responseRecords)
        {
            // The null-conditional operators let a null entities sequence, a null entity or a null
            // response record pass without throwing. A null entities sequence yields null here,
            // which the next step replaces.
            var mappedEntities = entities?.Select(x => new ImportFailedEntity
            {
                Entity = x,
                ErrorMessages = responseRecords?.FirstOrDefault(y => y?.refId == x?.RefId)?.messages
            }).ToList();

            // A null input becomes an empty list, so callers never receive null.
            mappedEntities = mappedEntities ?? new List<ImportFailedEntity>();

            return mappedEntities;
        }

        /// <summary>
        /// Copies each payable-invoice update into a vendor-invoice command one to one, with no
        /// grouping or trimming. A null sequence makes LINQ's Select throw ArgumentNullException.
        /// </summary>
        public static requestImportInvoiceFromVendorCommand[] ToImportInvoiceFromVendorRequests(
            this IEnumerable<PayableInvoiceUpdate> arg)
        {
            return arg.Select(x => new requestImportInvoiceFromVendorCommand
            {
                action = x.Action,
                reason = x.Reason,
                refId = x.RefId,
                melvivexId = x.MelvivexId
            }).ToArray();
        }

        /// <summary>
        /// Maps company nodes one to one. Only name, parent node id and refId are carried over.
        /// </summary>
        public static requestImportCompanyNode[] ToImportCompanyNodeRequests(
            this IEnumerable<CompanyNode> companyNodes)
        {
            // The null check runs before the Select, so a null argument is caught here rather than
            // inside LINQ.
            companyNodes.RequireNotNull(nameof(companyNodes));

            return companyNodes.Select(x => new requestImportCompanyNode
            {
                name = x.Name,
                parentNodeId = x.ParentNodeId,
                refId = x.RefId
            }).ToArray();
        }

        /// <summary>
        /// Collapses receivable rows that share a RefId into one invoice request. The row with the
        /// highest Id supplies the header fields, and the rows with non-zero line totals become
        /// line items.
        /// </summary>
        public static requestImportReceivableInvoice[] ToImportReceivableInvoiceRequests(
            this IEnumerable<OpenReceivableDetail> receivableGroups)
        {
            // Invoices are gathered here in the order the groups come out. That order is the
            // descending Id of each group's newest row, because GroupBy keeps the order in which
            // keys first appear.
            var openReceivableRequests = new List<requestImportReceivableInvoice>();
            // Sorting by Id descending before grouping matters. GroupBy keeps each group's
            // elements in source order, so every group starts with its highest-Id row, which
            // First() then treats as the header.
            var openReceivables =
                receivableGroups.OrderByDescending(x => x.Id).GroupBy(x => x.RefId);

            foreach (var openReceivable in openReceivables)
            {
                // A group always has at least one row, so First() cannot throw here. With rows Id
                // 4 and Id 6 for refId A, the header comes from Id 6.
                var openReceivableHeader = openReceivable.First();

                // Amount Specified flags are set to true unconditionally, so zero amounts are
                // still emitted. Date Specified flags depend on IsDateFieldSpecified for the date
                // that is mapped.
                var openReceivableRequest = new requestImportReceivableInvoice
                {
                    refId = openReceivableHeader.RefId,
                    customerRefId = openReceivableHeader.CustomerRefId,
                    customerCompanyName = openReceivableHeader.CustomerCompanyName,
                    invoiceNumber = openReceivableHeader.InvoiceNumber,
                    dueDate = openReceivableHeader.DueDate,
                    totalAmount = openReceivableHeader.TotalAmount,
                    invoiceDate = openReceivableHeader.InvoiceDate,
                    balance = openReceivableHeader.Balance,
                    currencyCode = openReceivableHeader.CurrencyCode,
                    customerEmailAddress = openReceivableHeader.CustomerEmailAddress,
                    description = openReceivableHeader.Description,
                    terms = openReceivableHeader.Terms,
                    purchaseOrderNumber = openReceivableHeader.PurchaseOrderNumber,
                    salesOrderNumber = openReceivableHeader.SalesOrderNumber,
                    shipTo = new requestImportReceivableInvoiceShipTo
                    {
                        address = new requestImportReceivableInvoiceShipToAddress
                        {
                            line1 = openReceivableHeader.ShipToAddressLine1,
                            line2 = openReceivableHeader.ShipToAddressLine2,
                            line3 = openReceivableHeader.ShipToAddressLine3,
                            line4 = openReceivableHeader.ShipToAddressLine4,
                            city = openReceivableHeader.ShipToCity,
                            stateProvince = openReceivableHeader.ShipToStateProvince,
                            postalCode = openReceivableHeader.ShipToPostalCode,
                            country = openReceivableHeader.ShipToCountry
                        },
                        contact = new requestImportReceivableInvoiceShipToContact
                        {
                            name = openReceivableHeader.ShipToContactName,
                            phoneNumber = openReceivableHeader.ShipToPhoneNumber
                        }
                    },
                    billTo = new requestImportReceivableInvoiceBillTo
                    {
                        address = new requestImportReceivableInvoiceBillToAddress
                        {
                            line1 = openReceivableHeader.BillToAddressLine1,
                            line2 = openReceivableHeader.BillToAddressLine2,
                            line3 = openReceivableHeader.BillToAddressLine3,
                            line4 = openReceivableHeader.BillToAddressLine4,
                            city = openReceivableHeader.BillToCity,
                            stateProvince = openReceivableHeader.BillToStateProvince,
                            postalCode = openReceivableHeader.BillToPostalCode,
                            country = openReceivableHeader.BillToCountry
                        },
                        contact = new requestImportReceivableInvoiceBillToContact
                        {
                            name = openReceivableHeader.BillToContactName,
                            phoneNumber = openReceivableHeader.BillToPhoneNumber
                        }
                    },
                    remitTo = new requestImportReceivableInvoiceRemitTo
                    {
                        address = new requestImportReceivableInvoiceRemitToAddress
                        {
                            line1 = openReceivableHeader.RemitToAddressLine1,
                            line2 = openReceivableHeader.RemitToAddressLine2,
                            line3 = openReceivableHeader.RemitToAddressLine3,
                            line4 = openReceivableHeader.RemitToAddressLine4,
                            city = openReceivableHeader.RemitToCity,
                            stateProvince = openReceivableHeader.RemitToStateProvince,
                            postalCode = openReceivableHeader.RemitToPostalCode,
                            country = openReceivableHeader.RemitToCountry
                        },
                        contact = new requestImportReceivableInvoiceRemitToContact
                        {
                            name = openReceivableHeader.RemitToContactName,
                            phoneNumber = openReceivableHeader.RemitToPhoneNumber
                        }
                    },
                    shippingMethod = openReceivableHeader.ShippingMethod,
                    shipDate = openReceivableHeader.ShipDate,
                    shipDateSpecified = openReceivableHeader.ShipDate.IsDateFieldSpecified(),
                    freeOnBoardPoint = openReceivableHeader.FreeOnboardPoint,
                    salesperson = openReceivableHeader.Salesperson,
                    accountNumber = openReceivableHeader.AccountNumber,
                    project = openReceivableHeader.Project,
                    additionalNotes = openReceivableHeader.AdditionalNotes,
                    subtotal = openReceivableHeader.Subtotal,
                    subtotalSpecified = true,
                    taxDate = openReceivableHeader.TaxDate,
                    taxDateSpecified = openReceivableHeader.TaxDate.IsDateFieldSpecified(),
                    taxAmount = openReceivableHeader.TaxAmount,
                    taxAmountSpecified = true,
                    shippingAmount = openReceivableHeader.ShippingAmount,
                    shippingAmountSpecified = true,
                    charges = openReceivableHeader.Charges,
                    chargesSpecified = true,
                    tradeDiscountAmount = openReceivableHeader.TradeDiscountAmount,
                    tradeDiscountAmountSpecified = true,
                    prepaidAmount = openReceivableHeader.PrepaidAmount,
                    prepaidAmountSpecified = true
                };

                // The request is added before its line items are attached. An invoice that fails
                // the check below is sent with lineItems left unassigned.
                openReceivableRequests.Add(openReceivableRequest);

                // The gate reads only the header row, the newest one. Rows Id 9 and 8 with line
                // totals 0 and 5 therefore give the invoice no line items at all, even though the
                // older row has a non-zero total.
                if (openReceivableHeader.LineTotalAmount != 0)
                {
                    // Holds the qualifying rows in the group's newest-first order. They are
                    // re-sorted when mapped below.
                    var openReceivableLineItems = new List<OpenReceivableDetail>();

                    // Rows are scanned newest first and any row whose LineTotalAmount is zero is
                    // skipped. Older rows after it are still collected when they carry non-zero
                    // amounts. Example: Ids 9, 8, 7 with line totals 5, 0, 3 give two line items,
                    // Ids 9 and 7.
                    foreach (var x in openReceivable)
                    {
                        if (x.LineTotalAmount == 0)
                            continue;

                        openReceivableLineItems.Add(x);
                    }

                    // Re-sorts the kept rows by ascending Id, so line items go out oldest row
                    // first. Ids 9 and 7 are emitted as 7, then 9. The Select is deferred until
                    // ToArray below.
                    var openReceivableLines = openReceivableLineItems.OrderBy(x => x.Id).Select(
                        x =>
                            new requestImportReceivableInvoiceLineItem
                            {
                                totalAmount = x.LineTotalAmount,
                                description = x.LineDescription,
                                lineNumber = x.LineNumber,
                                purchaseOrderNumber = x.LinePurchaseOrderNumber,
                                purchaseOrderLineNumber = x.LinePurchaseOrderLineNumber,
                                salesOrderNumber = x.LineSalesOrderNumber,
                                salesOrderLineNumber = x.LineSalesOrderLineNumber,
                                vendorItemNumber = x.LineVendorItemNumber,
                                customerItemNumber = x.LineCustomerItemNumber,
                                serialNumber = x.LineSerialNumber,
                                lotNumber = x.LineLotNumber,
                                brand = x.LineBrand,
                                color = x.LineColor,
                                size = x.LineSize,
                                countryOfOrigin = x.LineCountryOfOrigin,
                                shipDate = x.LineShipDate,
                                shipDateSpecified = x.LineShipDate.IsDateFieldSpecified(),
                                shippingMethod = x.LineShippingMethod,
                                freeOnBoardPoint = x.LineFreeOnboardPoint,
                                shipTo = new requestImportReceivableInvoiceLineItemShipTo
                                {
                                    address = new requestImportReceivableInvoiceLineItemShipToAddress
                                    {
                                        line1 = x.LineShipToAddressLine1,
                                        line2 = x.LineShipToAddressLine2,
                                        line3 = x.LineShipToAddressLine3,
                                        line4 = x.LineShipToAddressLine4,
                                        city = x.LineShipToCity,
                                        stateProvince = x.LineShipToStateProvince,
                                        postalCode = x.LineShipToPostalCode,
                                        country = x.LineShipToCountry
                                    }
                                },
                                project = x.LineProject,
                                quantity = x.LineQuantity,
                                quantitySpecified = true,
                                unitOfMeasure = x.LineUnitOfMeasure,
                                unitPrice = x.LineUnitPrice,
                                unitPriceSpecified = true,
                                subtotal = x.LineSubtotal,
                                subtotalSpecified = true,
                                taxDate = x.LineTaxDate,
                                taxDateSpecified = x.LineTaxDate.IsDateFieldSpecified(),
                                taxAmount = x.LineTaxAmount,
                                taxAmountSpecified = true,
                                shippingAmount = x.LineShippingAmount,
                                shippingAmountSpecified = true,
                                charges = x.LineCharges,
                                chargesSpecified = true,
                                tradeDiscountAmount = x.LineTradeDiscountAmount,
                                tradeDiscountAmountSpecified = true
                            });

                    // ToArray runs the ordering and the mapping and fixes the line items as an
                    // array on the request.
                    openReceivableRequest.lineItems = openReceivableLines.ToArray();
                }
            }

            // An empty input yields an empty array, because no groups means no requests.
            return openReceivableRequests.ToArray();
        }

        /// <summary>
        /// Maps each open payable to one invoice request, turning the status enum into the text the
        /// request carries.
        /// </summary>
        public static requestImportPayableInvoice[] ToImportOpenPayablesRequests(
            this IEnumerable<OpenPayable> payables)
        {
            return payables.Select(x =>
            {
                // Keeps the empty string for any InvoiceStatus value that none of the three cases
                // handles.
                var invoiceStatus = string.Empty;

                // Only these three enum values get text. "In Review" includes a space that the
                // enum member name lacks.
                switch (x.InvoiceStatus)
                {
                    case DataAccess.InvoiceStatus.Approved:
                        invoiceStatus = "Approved";

                        break;
                    case DataAccess.InvoiceStatus.InReview:
                        invoiceStatus = "In Review";

                        break;
                    case DataAccess.InvoiceStatus.Void:
                        invoiceStatus = "Void";

                        break;
                }

                // The scheduled payment date is flagged as specified only for payables that are
                // not blocked. A blocked invoice with a set date therefore omits that date while
                // still sending isBlocked = true.
                return new requestImportPayableInvoice
                {
                    refId = x.RefId,
                    invoiceNumber = x.DocumentInvoiceNumber,
                    amount = x.Amount,
                    balance = x.Balance,
                    invoiceDate = x.InvoiceDate,
                    dueDate = x.DueDate,
                    currencyCode = x.CurrencyCode,
                    vendorRefId = x.VendorRefId,
                    vendorCompanyName = x.VendorCompanyName,
                    vendorEmailAddress = x.VendorEmail,
                    scheduledPaymentDate = x.ScheduledPaymentDate,
                    scheduledPaymentDateSpecified = !x.IsBlocked && x.ScheduledPaymentDate.IsDateFieldSpecified(),
                    isBlocked = x.IsBlocked,
                    isBlockedSpecified = true,
                    additionalNotes = x.AdditionalNotes,
                    status = invoiceStatus
                };
            }).ToArray();
        }

        /// <summary>
        /// Maps each customer one to one. Address and primary contact objects are always created,
        /// even when every field in them is null.
        /// </summary>
        public static requestImportCustomer[] ToImportCustomerRequests(
            this IEnumerable<Customer> customers)
        {
            // State and phone come from the AddressState and ContactPhone columns and fill
            // stateProvince and phoneNumber.
            return customers.Select(x => new requestImportCustomer
            {
                refId = x.RefId,
                address = new requestImportCustomerAddress
                {
                    line1 = x.AddressLine1,
                    line2 = x.AddressLine2,
                    line3 = x.AddressLine3,
                    line4 = x.AddressLine4,
                    city = x.AddressCity,
                    stateProvince = x.AddressState,
                    postalCode = x.AddressPostalCode,
                    country = x.AddressCountry
                },
                primaryContact = new requestImportCustomerPrimaryContact
                {
                    firstName = x.ContactFirstName,
                    lastName = x.ContactLastName,
                    phoneNumber = x.ContactPhone,
                    emailAddress = x.ContactEmail
                },
                companyName = x.CustomerCompanyName
            }).ToArray();
        }

        /// <summary>
        /// Same shape as the customer mapping, plus the blocked flag and the print-on-check name.
        /// isBlockedSpecified is always true, so false is sent explicitly.
        /// </summary>
        public static requestImportVendor[] ToImportVendorRequests(
            this IEnumerable<Vendor> vendors)
        {
            return vendors.Select(x => new requestImportVendor
            {
                refId = x.RefId,
                address = new requestImportVendorAddress
                {
                    line1 = x.AddressLine1,
                    line2 = x.AddressLine2,
                    line3 = x.AddressLine3,
                    line4 = x.AddressLine4,
                    city = x.AddressCity,
                    stateProvince = x.AddressState,
                    postalCode = x.AddressPostalCode,
                    country = x.AddressCountry
                },
                primaryContact = new requestImportVendorPrimaryContact
                {
                    firstName = x.ContactFirstName,
                    lastName = x.ContactLastName,
                    phoneNumber = x.ContactPhone,
                    emailAddress = x.ContactEmail
                },
                companyName = x.VendorCompanyName,
                isBlocked = x.IsBlocked,
                isBlockedSpecified = true,
                printOnCheckAs = x.PrintOnCheckAs
            }).ToArray();
        }

        /// <summary>
        /// Turns void commands into vendor payments marked as void, merging commands whose grouping
        /// keys match after trimming. Any null among the trimmed strings throws
        /// NullReferenceException.
        /// </summary>
        public static requestImportVendorPayment[] ToImportVoidVendorPaymentRequests(
            this IEnumerable<VoidCommand> voidCommands)
        {
            // The key also holds CheckNumber, OrganizationId and both sync-status fields, none of
            // which reach the output. Two commands that differ only in SyncProcessStatusChangeDate
            // form two groups and give two identical requests.
            return voidCommands.GroupBy(x => new
                {
                    x.Amount,
                    CheckNumber = x.CheckNumber.Trim(),
                    CurrencyCode = x.CurrencyCode.Trim(),
                    x.OrganizationId,
                    RefId = x.RefId.Trim(),
                    VendorCompanyName = x.VendorCompanyName.Trim(),
                    x.SyncProcessStatus,
                    x.SyncProcessStatusChangeDate,
                    VendorRefId = x.VendorRefId.Trim()
                })
                .Select(y => new requestImportVendorPayment
                {
                    amount = y.Key.Amount,
                    currencyCode = y.Key.CurrencyCode,
                    markedAsVoid = true,
                    markedAsVoidSpecified = true,
                    refId = y.Key.RefId,
                    vendorCompanyName = y.Key.VendorCompanyName,
                    vendorRefId = y.Key.VendorRefId
                })
                .ToArray();
        }

        /// <summary>
        /// Overload for payments. Rows are first grouped into payments by trimmed header fields.
        /// Each payment's rows are then grouped again by their remittance fields, so duplicate
        /// remittance rows, such as those repeated by a join, collapse. Three rows for one payment,
        /// two of them with the same remittance values, give one payment with two remittance
        /// entries.
        /// </summary>
        public static requestImportVendorPayment[] ToImportVendorRequests(
            this IEnumerable<VendorPayment> vendorPayments)
        {
            // EmailAddress is part of the key without trimming, so the same address with and
            // without trailing spaces splits a payment in two. Other key strings must not be null,
            // because Trim would throw.
            var mappedOffice2010Payments = vendorPayments.GroupBy(x => new
                {
                    RefId = x.RefId.Trim(),
                    ReferenceNumber = x.ReferenceNumber.Trim(),
                    VendorRefId = x.VendorRefId.Trim(),
                    VendorCompanyName = x.VendorCompanyName.Trim(),
                    PaymentAmount = x.PaymentAmount,
                    CurrencyCode = x.CurrencyCode.Trim(),
                    x.PaymentDate,
                    x.PaymentMethodType,
                    PaymentMethodName = x.PaymentMethodName.Trim(),
                    x.MarkedAsVoid,
                    x.EmailAddress
                })
                .Select(y => new requestImportVendorPayment
                {
                    refId = y.Key.RefId,
                    referenceNumber = y.Key.ReferenceNumber,
                    vendorRefId = y.Key.VendorRefId,
                    vendorCompanyName = y.Key.VendorCompanyName,
                    vendorEmailAddress = y.Key.EmailAddress,
                    amount = y.Key.PaymentAmount,
                    currencyCode = y.Key.CurrencyCode,
                    paymentDate = y.Key.PaymentDate,
                    paymentDateSpecified = true,
                    paymentMethodType = y.Key.PaymentMethodType.ToDescription(),
                    paymentMethodName = y.Key.PaymentMethodName,
                    markedAsVoid = y.Key.MarkedAsVoid,
                    markedAsVoidSpecified = true,
                    remittance =
                        y.GroupBy(z => new
                            {
                                RemittancePayableRefId = z.RemittancePayableRefId.Trim(),
                                RemittanceDocumentNumber = z.RemittanceDocumentNumber.Trim(),
                                z.RemittanceDocumentDate,
                                z.RemittancePaidAmount,
                                z.RemittanceGrossAmount,
                                z.RemittanceDiscountAmount,
                                RemittanceMemo = z.RemittanceMemo.Trim()
                            })
                            .Select(a => new requestImportVendorPaymentPayableInvoice
                            {
                                refId = a.Key.RemittancePayableRefId,
                                discountAmount = a.Key.RemittanceDiscountAmount,
                                discountAmountSpecified = true,
                                grossAmount = a.Key.RemittanceGrossAmount,
                                grossAmountSpecified = true,
                                invoiceDate = a.Key.RemittanceDocumentDate,
                                invoiceNumber = a.Key.RemittanceDocumentNumber,
                                memo = a.Key.RemittanceMemo,
                                paidAmount = a.Key.RemittancePaidAmount
                            })
                            .ToArray()
                })
                .ToArray();

            // Blank remittance rows share one key and merge into a single entry. So a payment
            // whose rows carry no invoice detail always ends with exactly one blank entry, which
            // is detected here.
            foreach (var importRequest in mappedOffice2010Payments)
            {
                // Only a lone entry is examined. A blank entry beside real ones stays in the
                // array.
                if (importRequest.remittance.Length == 1)
                {
                    var importRequestedRemittanceDetail = importRequest.remittance[0];

                    // Every remittance field must be empty, unset or zero for the entry to count
                    // as blank. One non-zero amount or one filled memo keeps it.
                    if ((string.IsNullOrEmpty(importRequestedRemittanceDetail.refId) &&
                         string.IsNullOrEmpty(importRequestedRemittanceDetail.invoiceNumber) &&
                         !importRequestedRemittanceDetail.invoiceDate.IsDateFieldSpecified() &&
                         importRequestedRemittanceDetail.paidAmount ==
                         0 &&
                         importRequestedRemittanceDetail.grossAmount ==
                         0 &&
                         importRequestedRemittanceDetail.discountAmount ==
                         0 &&
                         string.IsNullOrEmpty(importRequestedRemittanceDetail.memo)))
                        importRequest.remittance = null;
                }
            }

            // These are the payment requests built above, with remittance set to null where it
            // held only the blank entry.
            return mappedOffice2010Payments;
        }

        /// <summary>
        /// Builds payment commands, one for each distinct set of trimmed payee, bank, address, memo
        /// and amount fields. The remittance rows in each group become payable-invoice entries
        /// after a second grouping.
        /// </summary>
        public static
            requestImportPaymentCommand[] ToImportPaymentCommandRequests(
            this IEnumerable<PaymentCommand> paymentCommands)
        {
            // Shared out target for TryParse in the lambda below. The value is read right after
            // each parse, inside the same conditional expression, so calls never see each other's
            // results.
            int checkNumber;

            // All string keys are trimmed, so rows differing only in padding merge into one
            // command. A null in any of them throws NullReferenceException.
            return paymentCommands.GroupBy(x => new
                {
                    AccountNumber = x.AccountNumber.Trim(),
                    AddressLine1 = x.AddressLine1.Trim(),
                    AddressLine2 = x.AddressLine2.Trim(),
                    AddressCity = x.AddressCity.Trim(),
                    AddressCountry = x.AddressCountry.Trim(),
                    AddressState = x.AddressState.Trim(),
                    AddressPostalCode = x.AddressPostalCode.Trim(),
                    x.Amount,
                    x.PaymentDate,
                    CheckNumber = x.CheckNumber.Trim(),
                    CurrencyCode = x.CurrencyCode.Trim(),
                    EmailAddress = x.EmailAddress.Trim(),
                    MemoLine1 = x.MemoLine1.Trim(),
                    MemoLine2 = x.MemoLine2.Trim(),
                    PaymentRefId = x.RefId.Trim(),
                    PayToTheOrderOf = x.PayToTheOrderOf.Trim(),
                    RoutingNumber = x.RoutingNumber.Trim(),
                    VendorId = x.VendorRefId.Trim()
                })
                .Select(y => new requestImportPaymentCommand
                {
                    refId = y.Key.PaymentRefId,
                    vendorRefId = y.Key.VendorId.Trim(),
                    vendorCompanyName = y.Key.PayToTheOrderOf,
                    payToTheOrderOf = y.Key.PayToTheOrderOf,
                    amount = y.Key.Amount,
                    currencyCode = y.Key.CurrencyCode,
                    checkNumber = int.TryParse(y.Key.CheckNumber, out checkNumber)
                        ? checkNumber.ToString()
                        : y.Key.CheckNumber,
                    memo = new requestImportPaymentCommandMemo
                    {
                        line1 = y.Key.MemoLine1,
                        line2 = y.Key.MemoLine2
                    },
                    routingNumber = y.Key.RoutingNumber,
                    accountNumber = y.Key.AccountNumber,
                    emailAddress = y.Key.EmailAddress,
                    address = new requestImportPaymentCommandAddress
                    {
                        line1 = y.Key.AddressLine1,
                        line2 = y.Key.AddressLine2,
                        city = y.Key.AddressCity,
                        country = y.Key.AddressCountry,
                        postalCode = y.Key.AddressPostalCode,
                        stateProvince = y.Key.AddressState
                    },
                    remittance = (from z in y
                        group z by new
                        {
                            // Unlike the other remittance strings here, the payable ref id is not
                            // trimmed. Values that differ in padding form separate remittance
                            // entries.
                            AccountingPackageBillKey = z.RemittancePayableRefId,
                            InvoiceNumber = z.RemittanceDocumentNumber.Trim(),
                            InvoiceDate = z.RemittanceDocumentDate,
                            PaidAmount = z.RemittancePaidAmount,
                            DiscountAmount = z.RemittanceDiscountAmount,
                            GrossAmount = z.RemittanceGrossAmount,
                            Memo = z.RemittanceMemo.Trim(),
                            VpxId = z.MelvivexVpxId
                        }
                        into a
                        select new requestImportPaymentCommandPayableInvoice
                        {
                            // discountAmountSpecified is true only for a non-zero discount, so a
                            // zero discount is left out while grossAmount is always sent. A
                            // CheckNumber that parses as an int is re-rendered, dropping leading
                            // zeros: "00123" becomes "123". Text such as "A-17", or a number
                            // beyond int range, is kept as it came.
                            refId = a.Key.AccountingPackageBillKey,
                            invoiceNumber = a.Key.InvoiceNumber,
                            invoiceDate = a.Key.InvoiceDate,
                            paidAmount = a.Key.PaidAmount,
                            discountAmount = a.Key.DiscountAmount,
                            discountAmountSpecified = a.Key.DiscountAmount != 0,
                            grossAmount = a.Key.GrossAmount,
                            grossAmountSpecified = true,
                            memo = a.Key.Memo,
                            vpxRequestId = a.Key.VpxId
                        }).ToArray()
                }).ToArray();
        }
    }
}
