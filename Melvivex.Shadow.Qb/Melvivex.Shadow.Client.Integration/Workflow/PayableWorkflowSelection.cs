namespace Melvivex.Shadow.Client.Integration.Workflow
{
	/// <summary>
	/// AllPayables sits beside the single steps, so a selection list can hold both at once.
	/// </summary>
	public enum PayableWorkflowSelection
	{
		AllPayables,
		BillsDown,
		PaymentsDown,
		BillsUp,
		SendPayments,
		PaymentHistoriesUp,
		// Other names the shell reads the values under.
		GetPaymentCommands = SendPayments,
		UpdateActivity = PaymentHistoriesUp,
	}
}
