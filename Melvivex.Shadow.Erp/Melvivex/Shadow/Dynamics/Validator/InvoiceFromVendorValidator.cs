/*
 * Rejects a vendor invoice with a missing or wrongly sized vendor id, no invoice number or
 * melvivexId, a non-USD currency, or no invoice date.
 */
using FluentValidation;
using Melvivex.Shadow.Dynamics.Contracts;

namespace Melvivex.Shadow.Dynamics.Validator
{
    public class InvoiceFromVendorValidator : AbstractValidator<responseExportResultsInvoicesFromVendorsInvoiceFromVendor>
    {
        public InvoiceFromVendorValidator()
        {
            RuleFor(x => x.vendorRefId).NotEmpty();
            RuleFor(x => x.vendorRefId).Length(3, 17);
            RuleFor(x => x.invoiceNumber).NotEmpty();
            RuleFor(x => x.melvivexId).NotEmpty();
            // Equal compares strings case-sensitively, so "usd" fails.
            RuleFor(x => x.currencyCode).Equal("USD");
            RuleFor(x => x.invoiceDate).NotEmpty();
        }
    }
}
