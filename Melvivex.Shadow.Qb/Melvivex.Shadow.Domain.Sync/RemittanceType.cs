namespace Melvivex.Shadow.Domain.Sync
{
	/// <summary>
	/// Invoice and CreditMemo match the ones in InvoiceType; Deduction is a negative line that is
	/// neither.
	/// </summary>
	public enum RemittanceType
	{
		Invoice,
		CreditMemo,
		Deduction
	}
}
