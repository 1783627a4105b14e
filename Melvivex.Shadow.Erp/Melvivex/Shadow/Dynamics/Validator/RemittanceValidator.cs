/*
 * Checks one paid invoice within a vendor payment: invoice number 1 to 21 characters, refId 3 to
 * 21, paid amount above zero.
 */
using FluentValidation;
using Melvivex.Shadow.Dynamics.Contracts;

namespace Melvivex.Shadow.Dynamics.Validator
{
    public class RemittanceValidator : AbstractValidator<responseExportResultsVendorPaymentsVendorPaymentPayableInvoice>
    {
        public RemittanceValidator()
        {
            RuleFor(x => x.invoiceNumber).NotEmpty();
            RuleFor(x => x.invoiceNumber).Length(1,21);
            // An amount of 0.00 fails, while 0.01 passes.
            RuleFor(x => x.paidAmount).GreaterThan(0.0m);
            RuleFor(x => x.refId).NotEmpty();
            RuleFor(x => x.refId).Length(3,21);
        }
    }
}
