/*
 * Turns flat vendor payment rows, one per remittance line, into vendor payment import requests,
 * one per distinct payment header. Rows are grouped on every header field, and each group fills
 * the request header. Its rows are reduced to one remittance entry per invoice number, followed by
 * one entry per voucher and document number among rows of document type 4 or 5.
 */
using System.Collections.Generic;
using System.Linq;
using Melvivex.Extensions;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Utilities;

namespace Melvivex.Shadow.Dynamics.Mapper
{
    public class ReadFromVendorPaymentMapper : IMapper<GPVendorPayment, requestImportVendorPayment>
    {
        public IEnumerable<requestImportVendorPayment> MapFrom(IEnumerable<GPVendorPayment> input)
        {
            input.RequireNotNull("input");

            // Amount and CreatedDate are part of the key, so rows that differ in any header field
            // become separate requests; the final Select is lazy, so each enumeration of the
            // result builds new request objects.
            return input.GroupBy(x => new
                {
                    x.RefId,
                    x.ReferenceNumber,
                    x.VendorCompanyName,
                    x.VendorRefId,
                    x.PayToTheOrderOf,
                    x.PaymentDate,
                    x.Amount,
                    x.CurrencyCode,
                    x.MarkedAsVoid,
                    x.PaymentMethodType,
                    x.PaymentMethodName,
                    x.CreatedDate
                }).ToArray().Select(x =>
                    {
                        var output = SerializationHelper.Create<requestImportVendorPayment>();
                        output.refId = x.Key.RefId;
                        // Only leading zeros and spaces are removed, so "00 120" becomes "120"
                        // while trailing characters stay.
                        output.referenceNumber = x.Key.ReferenceNumber.TrimStart('0', ' ');
                        output.vendorCompanyName = x.Key.VendorCompanyName;
                        output.vendorRefId = "V_" + x.Key.VendorRefId;
                        output.payToTheOrderOf = x.Key.PayToTheOrderOf;
                        output.paymentDate = x.Key.PaymentDate;
                        output.amount = x.Key.Amount;
                        output.currencyCode = x.Key.CurrencyCode;
                        output.markedAsVoid = x.Key.MarkedAsVoid;
                        output.paymentMethodType = x.Key.PaymentMethodType;
                        output.paymentMethodName = x.Key.PaymentMethodName;

                        //When remit payment To Multiple vendors, only care the related rows which stands for the invoice detail. 
                        var tempInovices = x.OrderByDescending(y => y.RemittanceFromDocumentType)
                            .GroupBy(y => y.RemittanceInvoiceNumber)
                            .OrderByDescending(y => y.First().RemittanceFromDocumentType)
                            .Select(y => y.First()).ToArray();

                        // Entries here carry the negated sum of their rows' gross amounts, e.g. 30
                        // and 20 give -50, and their memos joined by comma, skipping null or empty
                        // ones.
                        var allCreditNotes =
                            x.Where(
                                y =>
                                    y.RemittanceFromDocumentType == 4 ||
                                    y.RemittanceFromDocumentType == 5)
                                .GroupBy(
                                    y =>
                                        new {vendor = y.RemittanceFromVoucherNumber, invoice = y.RemittanceFromDocumentNumber})
                                .Select(
                                    y =>
                                        new requestImportVendorPaymentPayableInvoice()
                                        {
                                            refId = y.First().RemittanceFromVoucherNumber.Trim(),
                                            invoiceNumber = y.First().RemittanceFromDocumentNumber.Trim(),
                                            invoiceDate = y.First().RemittanceFromDocumentDate,
                                            paidAmount = y.Sum(z => z.RemittanceGrossAmount) * -1,
                                            memo = string.Join(", ",
                                                y.Where(z => !string.IsNullOrEmpty(z.RemittanceMemo))
                                                    .Select(z => z.RemittanceMemo))
                                        }).ToList();

                        // Per invoice, the row kept above is the one with the highest document
                        // type; its gross amount is then replaced by the sum over all rows of this
                        // payment with the same invoice number, e.g. 100 and 40 give 140, while
                        // its paid and discount amounts stay that row's own.
                        tempInovices
                            .ForEach(z =>
                                {
                                    z.RemittanceGrossAmount =
                                        x.Where(y => y.RemittanceInvoiceNumber == z.RemittanceInvoiceNumber).Sum(
                                            w => w.RemittanceGrossAmount);
                                });

                        // refId comes from RemittanceRefId here, whereas the type 4 or 5 entries
                        // use the trimmed voucher number.
                        var remittance = tempInovices
                            .Select(y => new requestImportVendorPaymentPayableInvoice()
                            {
                                refId = y.RemittanceRefId,
                                invoiceNumber = y.RemittanceInvoiceNumber,
                                invoiceDate = y.RemittanceFromDocumentDate,
                                paidAmount = y.RemittancePaidAmount,
                                discountAmount = y.RemittanceDiscountAmount,
                                grossAmount = y.RemittanceGrossAmount,
                                memo = y.RemittanceMemo
                            }).ToList();

                        // Invoice entries come first in the remittance array, followed by the type
                        // 4 or 5 entries.
                        remittance.AddRange(allCreditNotes);
                        output.remittance = remittance.ToArray();

                        return output;
                    });
        }

    }
}
