/*
 * Names each sync direction, plus None, Invoices and Auto. Every name after Auto is an alias of
 * one of the first nine.
 */
namespace Melvivex.Shadow.Domain.Sync
{
	public enum SyncType
	{
		PaymentCommandsUp,
		PaymentHistoriesUp,
		PaymentsDown,
		BillsUp,
		BillsDown,
		ReceiptsUp,
		ReceiptsDown,
		InvoicesUp,
		InvoicesDown,
        /// <summary>
        /// None is 9, not 0, so an unset SyncType holds PaymentCommandsUp.
        /// </summary>
        None,
		Invoices,
		Auto,
		// Other names the modules read the values under.
		Invoice = InvoicesDown,
		InvoiceUp = InvoicesUp,
		MakePayment = PaymentCommandsUp,
		ReceiptDown = ReceiptsDown,
		ReceiptUp = ReceiptsUp,
		PaymentCommands = PaymentCommandsUp,
		DownloadInvoices = InvoicesDown,
		UploadInvoices = InvoicesUp,
		DownloadPaymentReceipts = ReceiptsDown,
		UploadPaymentReceipts = ReceiptsUp,
	}
}
