/*
 * Adds the rules a payment must meet at selection on top of the base payment rules: a client
 * reference ID, a valid payee address, an amount of at most 10,000,000, a memo of at most 100
 * characters, a vendor not excluded from sync, and not yet printed unless void. Validate first
 * runs separate entity validators on the bank account, the payee address, each remittance's bill
 * and the remittance list, then evaluates all registered rules.
 */
using FluentValidation;
using FluentValidation.Results;
using Melvivex.Shadow.Core.Extensions;

namespace Melvivex.Shadow.Domain.Sync.Validators.Payments
{
	public class SendPaymentSelectValidator : PaymentValidator
	{
		public SendPaymentSelectValidator(CurrencyValidator currencyValidator) : base(currencyValidator)
		{
			DefaultValidatorOptions.WithMessage<Payment, string>(RuleFor(p => p.ClientReferenceId).Must(c => !string.IsNullOrEmpty(c)),
					string.Format(Properties.Resources.PropertyAbsentMessage, "Client Reference ID"));

			// The limit is inclusive, so exactly 10,000,000 passes.
			DefaultValidatorOptions.WithMessage<Payment, decimal>(RuleFor(b => b.Amount).Must(b => b <= 10000000),
						string.Format(Properties.Resources.PropertyExceedsSpecificLimitMessage, "Payment Amount", "$10,000,000.00"));

			DefaultValidatorOptions.WithMessage<Payment, Address>(
				RuleFor(p => p.PayeeAddress).Must(a => a != null),
				string.Format(Properties.Resources.PropertyAbsentMessage, "Payee Address"));

			When(p => p.Vendor != null, () =>
			{
				DefaultValidatorOptions.WithMessage<Payment, Vendor>(
					RuleFor(p => p.Vendor).Must(v => !v.IsSyncExcluded),
					string.Format(Properties.Resources.EntityExcludedMessage, "Vendor"));
			});

			When(p => p.PayeeAddress != null, () =>
			{
				DefaultValidatorOptions.WithMessage<Payment, Address>(RuleFor(p => p.PayeeAddress).Must(a => a.IsValid),
					CreatePayeeAddressErrorMessage);
			});

			When(p => p.Memo != null, () =>
			{
				DefaultValidatorOptions.WithMessage<Payment, string>(RuleFor(p => p.Memo).Must(m => m.Length <= 100),
				string.Format(Properties.Resources.PropertyExceedsLimitMessage, "Memo", "Melvivex"));
			});

			// A payment already printed fails, except when it is void, where the rule is skipped.
			DefaultValidatorOptions.WithMessage<Payment, bool>(
				RuleFor(p => p.IsPrinted)
					.Must(i => !i)
					.When(i => !i.IsVoid),
				Properties.Resources.PaymentAlreadySentMessage);
		}

		public override ValidationResult Validate(ValidationContext<Payment> context)
		{
			var instance = context.InstanceToValidate;
			if (instance != null)
			{
				// These entity checks run before base.Validate, which evaluates the rules that
				// read IsValid and AlertMessage on the bank account and payee address.
				instance.BankAccount.ValidateEntityWithAlerts(new BankAccountValidator());
				instance.PayeeAddress.ValidateEntityWithAlerts(new AddressUpValidator());

				if (instance.Remittances != null)
				{
					instance.Remittances.ForEach(x => x.Bill.ValidateEntityWithAlerts(new SendPaymentSelectBillValidator()));
				}

				instance.Remittances.ValidateEntityWithAlerts(new PaymentRemittanceValidator());
			}

			return base.Validate(context);
		}

		private static string CreatePayeeAddressErrorMessage(Payment payment)
		{
			return string.Format(Properties.Resources.AssociatedPropertyInvalidMessage, "Payee Address", payment.PayeeAddress.AlertMessage);
		}
	}
}
