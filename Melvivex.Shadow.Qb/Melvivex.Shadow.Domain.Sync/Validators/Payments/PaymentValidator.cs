/*
 * Registers the payment rules that every payment validator here inherits: a vendor, the account
 * the payment method needs, a linked and valid bank account when one is set, valid non-duplicated
 * remittances whose paid total fits the amount, and a positive amount unless voided. The
 * constructor only registers rules; FluentValidation runs them when Validate is called, and
 * subclasses add their own rules after this constructor has run.
 */
using System.Linq;
using FluentValidation;
using FluentValidation.Results;
using Melvivex.Shadow.Core.Extensions;

namespace Melvivex.Shadow.Domain.Sync.Validators.Payments
{
	public class PaymentValidator : AccountingDocumentValidator<Payment>
	{
		public PaymentValidator(CurrencyValidator currencyValidator) : base(currencyValidator)
		{
			// Vendor is required whatever the payment method.
			DefaultValidatorOptions.WithMessage<Payment, Vendor>(RuleFor(p => p.Vendor).Must(v => v != null), string.Format(Properties.Resources.PropertyAbsentMessage, "Vendor"));

			// If payment method is Check
			When(p => p.PaymentMethodType == PaymentMethodType.Check, () =>
			{
				DefaultValidatorOptions.WithMessage<Payment, BankAccount>(RuleFor(p => p.BankAccount).Must(b => b != null),
					string.Format(Properties.Resources.PropertyAbsentMessage, "Bank Account"));
			});

			// If payment method is Credit Card
			When(p => p.PaymentMethodType == PaymentMethodType.CreditCard, () =>
			{
				DefaultValidatorOptions.WithMessage<Payment, CreditCardAccount>(RuleFor(p => p.CreditCardAccount).Must(b => b != null),
					Properties.Resources.PleaseSelectCreditCard);
			});

			// If Bank Account is not empty
			When(p => p.BankAccount != null, () =>
			{
				// Both rules sit inside the non-null guard, so their lambdas and the message
				// factory can read BankAccount members.
				DefaultValidatorOptions.WithMessage<Payment, BankAccount>(RuleFor(p => p.BankAccount).Must(b => b.LinkStatus == LinkStatus.Linked),
					string.Format(Properties.Resources.BankAccountUnlinkedMessage, "Bank Account"));

				DefaultValidatorOptions.WithMessage<Payment, BankAccount>(RuleFor(p => p.BankAccount).Must(b => b.IsValid),
					CreateBankAccountErrorMessage);
			});

			DefaultValidatorOptions.WithMessage<Payment, System.Collections.Generic.IEnumerable<Remittance>>(RuleFor(r => r.Remittances).Must(i => i != null),
				string.Format(Properties.Resources.PropertyAbsentMessage, "Remittance"));

			// If Remittances is not empty
			When(r => r.Remittances != null, () =>
			{
				DefaultValidatorOptions.WithMessage<Payment, System.Collections.Generic.IEnumerable<Remittance>>(RuleFor(r => r.Remittances).Must(r => r.All(i => i.IsValid)),
					string.Format(Properties.Resources.PropertyInvalidMessage, "Remittance"));

				DefaultValidatorOptions.WithMessage<Payment, System.Collections.Generic.IEnumerable<Remittance>>(RuleFor(r => r.Remittances).Must(NoDuplicateRemittanceExists),
					Properties.Resources.DuplicateReferenceNumberExists);

				// The amount may exceed but not fall short of the total paid: remittances of 40
				// and 60 sum to 100, so an Amount of 90 fails while 100 or 120 passes.
				DefaultValidatorOptions.WithMessage<Payment, decimal>(RuleFor(r => r.Amount).GreaterThanOrEqualTo(r => r.Remittances.Sum(remit => remit.AmountPaid)),
					Properties.Resources.PaymentRemittanceExceedsAmountMessage);
			});

			// Skipped entirely for void payments, so a void payment with a zero amount passes.
			DefaultValidatorOptions.WithMessage<Payment, decimal>(
				RuleFor(b => b.Amount).Must(b => b > 0).When(b => !b.IsVoid),
				string.Format(Properties.Resources.PropertyLessThanMinimumMessage, "Payment Amount", "$0.01"));
		}

		private static string CreateBankAccountErrorMessage(Payment payment)
		{
			return string.Format(Properties.Resources.AssociatedPropertyInvalidMessage, "Bank Account", payment.BankAccount.AlertMessage);
		}

		/// <summary>
		/// Invoice numbers A, B, A give 2 distinct against 3 in all and fail; an empty list passes,
		/// and two null numbers count as duplicates.
		/// </summary>
		private bool NoDuplicateRemittanceExists(System.Collections.Generic.IEnumerable<Remittance> remittances)
		{
			var array = remittances.Select(x => x.InvoiceNumber).ToArray();
			var uniqueInvoiceNumbers = array.Distinct().Count();
			var allInvoiceNumbers = array.Count();
			return uniqueInvoiceNumbers == allInvoiceNumbers;
		}
	}
}
