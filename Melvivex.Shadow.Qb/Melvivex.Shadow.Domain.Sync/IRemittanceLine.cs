/*
 * A read-only remittance line: the credit document it draws on, the credits applied, the applied
 * amount left after them, the amount paid and invoice details.
 */
using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Sync
{
	public interface IRemittanceLine
	{
	    ICreditDocument CreditDocument { get; }
	    decimal AppliedRemainingAfterCredits { get; }
	    List<AppliedCredit> AppliedCredits { get; }
        RemittanceType RemittanceType { get; }
	    decimal AmountPaid { get; }
	    /// <summary>
	    /// The date is nullable, so a line may carry no invoice date.
	    /// </summary>
	    DateTime? InvoiceDate { get; }
		string InvoiceNumber { get; }
	}
}
