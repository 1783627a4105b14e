/*
 * Checks a bill that has applied credit memos: no two of its applied payments may share a
 * transaction date, so dates D1, D1, D2 fail.
 */
using FluentValidation;
using System.Linq;

namespace Melvivex.Shadow.Domain.Sync.Validators.Payments
{
	public class SendPaymentSelectBillValidator : AbstractValidator<Bill>
	{
		public SendPaymentSelectBillValidator()
		{
			When(b => b.AppliedCreditMemos != null && b.AppliedPayments != null && b.AppliedCreditMemos.Count > 0,
				() =>
				{
					// DefaultIfEmpty(0) lets Max run on an empty array, which then passes.
					DefaultValidatorOptions.WithMessage<Bill, AppliedPayment[]>(
						RuleFor(b => b.AppliedPayments)
							.Must(
								a =>
									a.GroupBy(x => x.TransactionDate)
										.Select(x => x.Count())
										.DefaultIfEmpty(0)
										.Max() <= 1),
						Properties.Resources.CreditMemoPartialPaymentConflictMessage);
				});
		}
	}
}
