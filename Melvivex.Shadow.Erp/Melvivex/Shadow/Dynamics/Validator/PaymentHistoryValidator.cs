/*
 * Checks a vendor payment: vendor id 3 to 17 characters, check number 1 to 21, amount above zero
 * and a payment date present.
 */
using FluentValidation;
using Melvivex.Shadow.Dynamics.Contracts;

namespace Melvivex.Shadow.Dynamics.Validator
{
    public class PaymentHistoryValidator : AbstractValidator<responseExportResultsVendorPaymentsVendorPayment>
    {
        public PaymentHistoryValidator()
        {
            RuleFor(x => x.vendorRefId).NotEmpty();
            RuleFor(x => x.vendorRefId).Length(3,17);
            RuleFor(x => x.checkNumber).NotEmpty();
            RuleFor(x => x.checkNumber).Length(1,21);
            // An amount of exactly 0 fails, as does any negative one.
            RuleFor(x => x.amount).GreaterThan(0);
            RuleFor(x => x.paymentDate).NotEmpty();
        }
    }
}
