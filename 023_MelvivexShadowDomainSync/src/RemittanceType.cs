namespace Melvivex.Shadow.Domain.Sync
{
	/// <summary>
	/// The two values match the ones in InvoiceType.
	/// </summary>
	public enum RemittanceType
	{
		Invoice,
		CreditMemo
	}
}
