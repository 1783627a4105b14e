/*
 * Rejects a customer payment with a missing or wrongly sized reference id or number, a
 * non-positive amount, a currency other than USD, or no date.
 */
using FluentValidation;
using Melvivex.Shadow.Dynamics.Contracts;

namespace Melvivex.Shadow.Dynamics.Validator
{
    public class CustomerPaymentValidator : AbstractValidator<responseExportResultsPaymentsFromCustomersPaymentFromCustomer>
    {
        public CustomerPaymentValidator()
        {
            RuleFor(x => x.customerRefId).NotEmpty();
            // Length lets null pass, hence the separate NotEmpty rule; "AB" fails.
            RuleFor(x => x.customerRefId).Length(3, 17);
            RuleFor(x => x.referenceNumber).NotEmpty();
            RuleFor(x => x.referenceNumber).Length(1, 21);
            RuleFor(x => x.paymentAmount).GreaterThan(0);
            RuleFor(x => x.currencyCode).Equal("USD");
            RuleFor(x => x.paymentDate).NotEmpty();
        }
    }
}
