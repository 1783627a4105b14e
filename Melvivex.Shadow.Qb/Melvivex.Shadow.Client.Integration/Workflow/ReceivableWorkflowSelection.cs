namespace Melvivex.Shadow.Client.Integration.Workflow
{
	/// <summary>
	/// InvoicesDown and InvoicesUp have no matching AutoSyncType value, so they only run when
	/// chosen here.
	/// </summary>
	public enum ReceivableWorkflowSelection
	{
		AllReceivables,
		InvoicesDown,
		PaymentReceiptDown,
		InvoicesUp,
		PaymentReceiptsUp,
		// Other names the shell reads the values under.
		ReceiptsUp = PaymentReceiptsUp,
		ReceiptsDown = PaymentReceiptDown,
	}
}
