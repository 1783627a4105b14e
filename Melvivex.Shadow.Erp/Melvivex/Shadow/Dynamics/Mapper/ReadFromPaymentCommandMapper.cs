/*
 * Turns flat GP payment rows, one per applied document, into payment command import requests. Rows
 * that share every check, vendor, bank and address field form one command. Within that group, rows
 * applied to document types 1 to 3 become payable invoice entries, and rows applied from types 4
 * or 5 become remittance entries. Both kinds of entry are listed in the command's remittance
 * array. The whole result is built eagerly before it is returned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Melvivex.Extensions;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Utilities;

namespace Melvivex.Shadow.Dynamics.Mapper
{
    public class ReadFromPaymentCommandMapper : IMapper<GPPaymentCommand, requestImportPaymentCommand>
    {
        /// <summary>
        /// Null input is rejected before any grouping.
        /// </summary>
        public IEnumerable<requestImportPaymentCommand> MapFrom(IEnumerable<GPPaymentCommand> input)
        {
            input.RequireNotNull("input");
            // A row that differs in any key field, even CreatedDate, starts a separate command;
            // the command's header fields are copied straight from the group key.
            return input.GroupBy(x => new
            {
                VendorId = x.ERPVendorId,
                x.VendorName,
                x.CheckDexRowId,
                x.CheckDate,
                x.CheckAmount,
                x.PayToTheOrderOf,
                x.CurrencyCode,
                x.CheckNumber,
                x.CheckVoucherNumber,
                x.BankRoutingNumber,
                x.BankAccountNumber,
                x.CheckComment,
                x.AddressLine1,
                x.AddressLine2,
                x.AddressCity,
                x.AddressCountry,
                x.AddressState,
                x.AddressPostalCode,
                x.VendorEmail,
                x.CreatedDate,

            }).ToArray().Select(x =>
            {
                int temp = 0;
                var currentPaymentCommand = new requestImportPaymentCommand
                {
                    refId = x.Key.CheckVoucherNumber,
                    vendorRefId = "V_" + x.Key.VendorId,
                    payToTheOrderOf = x.Key.PayToTheOrderOf,
                    vendorCompanyName = x.Key.VendorName,
                    amount = x.Key.CheckAmount,
                    currencyCode = x.Key.CurrencyCode
                };

                // Numeric check numbers are normalized, e.g. "000123" gives "123"; text that does
                // not parse as an Int32 is kept as is.
                currentPaymentCommand.checkNumber = Int32.TryParse(x.Key.CheckNumber, out temp)
                    ? temp.ToString(CultureInfo.InvariantCulture)
                    : x.Key.CheckNumber;

                currentPaymentCommand.memo = new requestImportPaymentCommandMemo
                {
                    line1 = x.Key.CheckComment
                };

                currentPaymentCommand.routingNumber = x.Key.BankRoutingNumber;
                currentPaymentCommand.accountNumber = x.Key.BankAccountNumber;
                currentPaymentCommand.emailAddress = x.Key.VendorEmail;

                currentPaymentCommand.address = new requestImportPaymentCommandAddress
                {
                    line1 = x.Key.AddressLine1,
                    line2 = x.Key.AddressLine2,
                    city = x.Key.AddressCity,
                    country = x.Key.AddressCountry,
                    postalCode = x.Key.AddressPostalCode,
                    stateProvince = x.Key.AddressState
                };

                // Marks forcePaperCheck as absent from the request.
                currentPaymentCommand.forcePaperCheckSpecified = false;

                // For each applied-to document number this keeps the row with the highest
                // AppliedFromDocumentType: rows are sorted by that type, descending, before
                // grouping, and the first row of each group is taken.
                var debits = x.Where(y => y.AppliedToDocumentType != 0)
                    .OrderByDescending(y => y.AppliedFromDocumentType).GroupBy(y => y.AppliedToDocumentNumber)
                    .OrderByDescending(y => y.First().AppliedFromDocumentType).Select(y => y.First()).ToArray();

                // Remittances are rows applied to some document and applied from type 4 or 5, with
                // one entry per applied-from voucher and document number. Both amounts are the
                // group's summed TotalAppliedAmount negated, so -250.00 becomes 250.00. The refId
                // joins the type and the trimmed voucher, so 5 and " 00042" give "500042". A null
                // voucher or document number throws on Trim.
                var remittances = x.Where(y =>
                            {
                                if (y.AppliedToDocumentType != 0)
                                {
                                    if (y.AppliedFromDocumentType == 4 || y.AppliedFromDocumentType == 5)
                                        return true;
                                }

                                return false;
                            })
                        .GroupBy(y => new
                        {
                            y.AppliedFromVoucherNumber,
                            y.AppliedFromDocumentNumber

                        })
                        .Select(y => new requestImportPaymentCommandPayableInvoice
                        {
                            refId = y.First().AppliedFromDocumentType.ToString(CultureInfo.InvariantCulture)
                                          + y.First().AppliedFromVoucherNumber.Trim(),
                            invoiceNumber = y.First().AppliedFromDocumentNumber.Trim(),
                            invoiceDate = y.First().AppliedFromDocumentDate,
                            grossAmount = y.Sum(z => z.TotalAppliedAmount) * -1,
                            paidAmount = y.Sum(z => z.TotalAppliedAmount) * -1,
                            grossAmountSpecified = true,
                            memo = GPStringHelper.TruncateWithEllipsis(
                                                    String.Join(", ",
                                                                y.Where(
                                                                    z => !String.IsNullOrEmpty(z.AppliedToDescription))
                                                                    .Select(
                                                                        z =>
                                                                        z.AppliedToDescription)),
                                                    90)
                        }).ToList();

                // Payable invoice entries group the rows applied to types 1, 2 or 3 by document
                // number, type and voucher, and their sums become absolute values. Discount and
                // gross amounts are marked present only above 0.001, so a discount that sums to
                // -0.0005 is left unspecified. Memos join the non-empty descriptions with ", " and
                // pass them to TruncateWithEllipsis with a limit of 90.
                var payableInvoices = x.Where(z => z.AppliedToDocumentType == 1 || z.AppliedToDocumentType == 2 || z.AppliedToDocumentType == 3)
                        .GroupBy(z => new
                        {
                            z.AppliedToDocumentNumber,
                            z.AppliedToDocumentType,
                            z.AppliedToVoucherNumber
                        })
                        .Select(y => new requestImportPaymentCommandPayableInvoice
                        {
                            refId = y.First().AppliedToDocumentType.ToString(CultureInfo.InvariantCulture) + y.First().AppliedToVoucherNumber.Trim(),
                            invoiceNumber = y.First().AppliedToDocumentNumber,
                            invoiceDate = y.First().AppliedToDocumentDate,
                            paidAmount = Math.Abs(y.Sum(z => z.AppliedAmountFromPayment)),
                            discountAmount = Math.Abs(y.Sum(z => z.DiscountTakenAmount)),
                            discountAmountSpecified = Math.Abs(y.Sum(z => z.DiscountTakenAmount)) > (decimal).001,
                            grossAmount = Math.Abs(y.Sum(z => z.TotalAppliedAmount)),
                            grossAmountSpecified = Math.Abs(y.Sum(z => z.TotalAppliedAmount)) > (decimal).001,
                            memo = GPStringHelper.TruncateWithEllipsis(
                                                    String.Join(", ",
                                                                y.Where(
                                                                    z => !String.IsNullOrEmpty(z.AppliedToDescription)).Select(
                                                                        z =>
                                                                        z.AppliedToDescription)),
                                                    90)
                        }).ToList();

                // Runs after both lists were materialized by ToList, so the totals it writes do
                // not change them. It overwrites TotalAppliedAmount on the caller's input rows
                // with the sum over every applied row of the same document number in this group.
                debits.ForEach(z =>
               {
                   z.TotalAppliedAmount = x.Where(y => y.AppliedToDocumentType != 0 && y.AppliedToDocumentNumber == z.AppliedToDocumentNumber).Sum(
                       w => w.TotalAppliedAmount);

               });

                // Remittance entries follow the payable invoice entries; a row applied to types
                // 1-3 and applied from type 4 or 5 can feed both lists.
                payableInvoices.AddRange(remittances);

                currentPaymentCommand.remittance = payableInvoices.ToArray();

                return currentPaymentCommand;
            }).ToArray();
        }
    }
}
