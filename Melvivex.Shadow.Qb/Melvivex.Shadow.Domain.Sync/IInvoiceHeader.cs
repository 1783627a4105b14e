/*
 * Summarises an invoice or credit memo: customer, number, totals and memo. InvoiceType and IsVoid
 * are read-only, and the other members are settable.
 */
namespace Melvivex.Shadow.Domain.Sync
{
	public interface IInvoiceHeader
	{
		Customer Customer { get; set; }
		string InvoiceNumber { get; set; }
		System.Guid Id { get; set; }
		decimal BalanceRemaining { get; set; }
		decimal TotalAmount { get; set; }
		InvoiceType InvoiceType { get; }
		string Memo { get; set; }
		bool IsVoid { get; }
	}
}
