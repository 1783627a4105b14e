/*
 * Invoice is 0 and CreditMemo is 1, the same values that RemittanceType gives those names.
 */
namespace Melvivex.Shadow.Domain.Sync
{
	public enum InvoiceType
	{
		Invoice,
		CreditMemo
	}
}
