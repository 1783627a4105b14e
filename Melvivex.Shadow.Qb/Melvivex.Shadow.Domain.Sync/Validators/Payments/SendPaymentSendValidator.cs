/*
 * Tightens the selection rules for the send step by also requiring a linked vendor, and validates
 * remittances with the Id-checking remittance validator.
 */
using FluentValidation;
using FluentValidation.Results;
using Melvivex.Shadow.Core.Extensions;

namespace Melvivex.Shadow.Domain.Sync.Validators.Payments
{
	public class SendPaymentSendValidator : SendPaymentSelectValidator
	{
		public SendPaymentSendValidator(CurrencyValidator currencyValidator) : base(currencyValidator)
		{
			When(p => p.Vendor != null, () =>
			{
				DefaultValidatorOptions.WithMessage<Payment, Vendor>(RuleFor(p => p.Vendor).Must(v => v.LinkStatus == LinkStatus.Linked),
					string.Format(Properties.Resources.PropertyUnlinkedMessage, "Vendor"));
			});
		}

		public override ValidationResult Validate(ValidationContext<Payment> context)
		{
			var instance = context.InstanceToValidate;
			if (instance != null)
			{
				instance.BankAccount.ValidateEntityWithAlerts(new BankAccountValidator());
				instance.PayeeAddress.ValidateEntityWithAlerts(new AddressUpValidator());

				if (instance.Remittances != null)
				{
					instance.Remittances.ForEach(x => x.Bill.ValidateEntityWithAlerts(new SendPaymentSelectBillValidator()));
				}

				// base.Validate is the selection validator's override, so after these checks the
				// same entity checks run again there, with the remittance list rechecked by the
				// plain remittance validator, before all rules are evaluated.
				instance.Remittances.ValidateEntityWithAlerts(new SendPaymentRemittanceValidator());
			}

			return base.Validate(context);
		}
	}
}
