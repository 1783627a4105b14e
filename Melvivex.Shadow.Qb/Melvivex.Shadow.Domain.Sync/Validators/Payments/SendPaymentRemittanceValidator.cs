/*
 * Extends the remittance rules with a check that each remittance has a non-empty Id.
 */
using System;
using FluentValidation;

namespace Melvivex.Shadow.Domain.Sync.Validators.Payments
{
	public class SendPaymentRemittanceValidator : PaymentRemittanceValidator
	{
		public SendPaymentRemittanceValidator()
		{
			DefaultValidatorOptions.WithMessage(RuleFor(x => x.Id).Must(i => i != Guid.Empty), "Could not uniquely identify remittance bill");
		}
	}
}
