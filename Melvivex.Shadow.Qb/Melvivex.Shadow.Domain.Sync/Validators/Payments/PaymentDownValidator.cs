/*
 * Validates a downloaded payment in two stages. The overridden Validate first passes the bank
 * account, the payee address, each remittance's bill and the remittance list to separate
 * validators through ValidateEntityWithAlerts. It then applies this class's rules and the base
 * PaymentValidator's rules to the payment itself. The bill validator is injected once and reused,
 * while the other nested validators are created on every call.
 */
using System.Linq;
using FluentValidation;
using FluentValidation.Results;
using Melvivex.Shadow.Domain.Sync.Properties;
using Melvivex.Shadow.Core.Extensions;

namespace Melvivex.Shadow.Domain.Sync.Validators.Payments
{
    public class PaymentDownValidator : PaymentValidator
    {
        private readonly PaymentDownBillValidator _paymentDownBillValidator;

        public PaymentDownValidator(CurrencyValidator currencyValidator, PaymentDownBillValidator paymentDownBillValidator)
            : base(currencyValidator)
        {
            _paymentDownBillValidator = paymentDownBillValidator;

            // Vendor is optional here, but a vendor that is present must be linked.
            When(p => p.Vendor != null, VendorMustBeLinked);
            RuleFor(p => p.CheckNumber)
                .Must(c => !string.IsNullOrEmpty(c))
                .WithMessage(string.Format(Resources.PropertyAbsentMessage, "Check Number"));
            // A GL account is required only when there are no remittances to apply the payment to.
            When(p => p.Remittances == null || !p.Remittances.Any(), MustHaveGLAccount
            );
        }

        public override ValidationResult Validate(ValidationContext<Payment> context)
        {
            var instance = context.InstanceToValidate;
            if (instance != null)
            {
                // The nested checks run before base.Validate, and only the base result is
                // returned.
                instance.BankAccount.ValidateEntityWithAlerts(new BankAccountValidator());
                instance.PayeeAddress.ValidateEntityWithAlerts(new AddressUpValidator());
                instance.Remittances?.ForEach(x => x.Bill.ValidateEntityWithAlerts(_paymentDownBillValidator));
                instance.Remittances.ValidateEntityWithAlerts(new PaymentDownRemittanceValidator());
            }
            return base.Validate(context);
        }

        private void VendorMustBeLinked()
        {
            RuleFor(p => p.Vendor)
                .Must(v => v.LinkStatus == LinkStatus.Linked)
                .WithMessage(string.Format(Resources.PropertyUnlinkedMessage, "Vendor"));
        }

        private void MustHaveGLAccount()
        {
            RuleFor(p => p.GlAccount)
                .Must(g => g != null)
                .WithMessage(Resources.PleaseSelectAccountMessage);
        }
    }
}
