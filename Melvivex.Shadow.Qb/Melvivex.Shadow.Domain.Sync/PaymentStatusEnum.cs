namespace Melvivex.Shadow.Domain.Sync
{
	/// <summary>
	/// None is the first value, so it is the default for an unset status.
	/// </summary>
	public enum PaymentStatusEnum
	{
		None,
		Staged,
		PendingApproval,
		Closed,
		Scheduled,
		Failed,
		Void,
		Rejected,
        PendingOptimization,
		// Other names the modules read the values under.
		Sent = Closed,
		Error = Failed,
		PaymentVoid = Void,
    }
}
